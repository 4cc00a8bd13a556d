using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of a target list as printed.</summary>
	public sealed class TargetListReportSourceViewModel : ReportSourceViewModel
	{
		/// <summary>Prints the source.</summary>
		public TargetListReportSourceViewModel([NotNull] TargetListReportSource source)
			: base(source)
		{
		}
	}
}
