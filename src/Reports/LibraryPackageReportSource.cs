using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.QuaneVik.Library;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>What a list of library packages prints: the report of the selected ones, titled with the package's name, or "Library Packages" for several.</summary>
	public sealed class LibraryPackageReportSource : ReportSource
	{
		/// <summary>Prints the report of the library packages.</summary>
		public LibraryPackageReportSource([NotNull] UIElement owner, [NotNull] LibraryPackagesXtraReport report, [NotNull] IEnumerable<LibraryPackage> packages)
			: base(owner, report, TitleOf(packages.ToList()))
		{
		}

		[NotNull]
		static string TitleOf([NotNull] List<LibraryPackage> packages)
		{
			return packages.Count == 1 ? packages[0].Name : "Library Packages";
		}
	}
}
