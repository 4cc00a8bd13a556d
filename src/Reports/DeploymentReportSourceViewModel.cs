using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of deployments as printed.</summary>
	public sealed class DeploymentReportSourceViewModel : ReportSourceViewModel
	{
		/// <summary>Prints the source.</summary>
		public DeploymentReportSourceViewModel([NotNull] DeploymentReportSource source)
			: base(source)
		{
		}
	}
}
