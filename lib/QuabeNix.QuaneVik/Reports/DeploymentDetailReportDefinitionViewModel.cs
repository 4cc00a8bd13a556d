using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The view model of a report definition of deployments.</summary>
	public class DeploymentDetailReportDefinitionViewModel : DetailReportDefinitionViewModel
	{
		/// <summary>Shows the definition.</summary>
		public DeploymentDetailReportDefinitionViewModel([NotNull] DeploymentDetailReportDefinition model)
			: base(model)
		{
		}

		/// <summary>The definition.</summary>
		[NotNull]
		public new DeploymentDetailReportDefinition Model => (DeploymentDetailReportDefinition)base.Model;

		/// <summary>The columns shown for each computer.</summary>
		public DeploymentDetailReportComputerColumns ComputerColumns
		{
			get => Model.ComputerColumns;
			set
			{
				Model.ComputerColumns = value;
				NotifyPropertyChanged(nameof(ComputerColumns));
			}
		}
	}
}
