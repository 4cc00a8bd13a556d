using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The view model of a report definition of schedules.</summary>
	public sealed class ScheduleDetailReportDefinitionViewModel : DetailReportDefinitionViewModel
	{
		/// <summary>Shows the definition.</summary>
		public ScheduleDetailReportDefinitionViewModel([NotNull] ScheduleDetailReportDefinition model)
			: base(model)
		{
		}
	}
}
