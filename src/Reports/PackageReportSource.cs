using System.Windows;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>What a page of a package prints: its report, titled with the package's name.</summary>
	public sealed class PackageReportSource : ReportSource
	{
		/// <summary>Prints the report of the package.</summary>
		public PackageReportSource([NotNull] UIElement owner, [NotNull] PackagesXtraReport report, [NotNull] Package package)
			: base(owner, report, package.Name)
		{
		}
	}
}
