using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of library packages as printed.</summary>
	public sealed class LibraryPackageReportSourceViewModel : ReportSourceViewModel
	{
		/// <summary>Prints the source.</summary>
		public LibraryPackageReportSourceViewModel([NotNull] LibraryPackageReportSource source)
			: base(source)
		{
		}
	}
}
