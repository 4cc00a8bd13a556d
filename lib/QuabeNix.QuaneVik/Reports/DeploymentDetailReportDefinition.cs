using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>A report definition of deployments: what its report shows of each computer.</summary>
	public class DeploymentDetailReportDefinition : DetailReportDefinition
	{
		/// <summary>The columns shown for each computer.</summary>
		public DeploymentDetailReportComputerColumns ComputerColumns { get; set; } = DeploymentDetailReportComputerColumns.All;

		/// <inheritdoc />
		internal override DetailReportDefinitionViewModel CreateViewModel()
		{
			return new DeploymentDetailReportDefinitionViewModel(this);
		}
	}
}
