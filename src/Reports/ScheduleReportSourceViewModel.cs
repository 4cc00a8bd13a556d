using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of schedules as printed.</summary>
	public sealed class ScheduleReportSourceViewModel : ReportSourceViewModel
	{
		/// <summary>Prints the source.</summary>
		public ScheduleReportSourceViewModel([NotNull] ScheduleReportSource source)
			: base(source)
		{
		}
	}
}
