using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>What a list of deployments prints: the report of the selected ones, titled with the package of one, or "Deployments" for several.</summary>
	public sealed class DeploymentReportSource : ReportSource
	{
		/// <summary>Prints the report of the deployments.</summary>
		public DeploymentReportSource([NotNull] UIElement owner, [NotNull] DeploymentsXtraReport report, [NotNull] IEnumerable<Deployment> deployments)
			: base(owner, report, TitleOf(deployments.ToList()))
		{
		}

		[NotNull]
		static string TitleOf([NotNull] List<Deployment> deployments)
		{
			return deployments.Count == 1 ? deployments[0].PackageName : "Deployments";
		}
	}
}
