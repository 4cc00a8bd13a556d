using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>A report definition of schedules.</summary>
	public sealed class ScheduleDetailReportDefinition : DetailReportDefinition
	{
		/// <inheritdoc />
		internal override DetailReportDefinitionViewModel CreateViewModel()
		{
			return new ScheduleDetailReportDefinitionViewModel(this);
		}
	}
}
