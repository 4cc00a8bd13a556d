using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of a package as printed.</summary>
	public sealed class PackageReportSourceViewModel : ReportSourceViewModel
	{
		/// <summary>Prints the source.</summary>
		public PackageReportSourceViewModel([NotNull] PackageReportSource source)
			: base(source)
		{
		}
	}
}
