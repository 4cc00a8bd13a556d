using System.Collections.Generic;
using System.Linq;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of deployments, read from the database when made: for each, its computers' results and their steps' results.</summary>
	public sealed class DeploymentsXtraReport : Report
	{
		[NotNull]
		readonly List<Deployment> _deployments;

		/// <summary>Reports the deployments as they are selected now.</summary>
		public DeploymentsXtraReport([NotNull] IEnumerable<DeploymentViewModel> deployments)
		{
			_deployments = deployments.Select(item => item.Model).ToList();
		}

		/// <summary>The columns shown for each computer (and step).</summary>
		public DeploymentDetailReportComputerColumns ComputerColumns { get; set; } = DeploymentDetailReportComputerColumns.All;

		/// <summary>"Deployment of" the package, or "Deployments" for several.</summary>
		public override string Title => _deployments.Count == 1 ? "Deployment of " + _deployments[0].PackageName : "Deployments";

		/// <summary>A table for each deployment: a row for each computer, followed by a row for each of its steps when they are shown.</summary>
		public override IEnumerable<ReportTable> CreateTables()
		{
			foreach (var deployment in _deployments.Select(item => (item.SharedDatabaseId == null ? Deployment.Open(item.Id) : null) ?? item))
			{
				var columns = new[] { "Computer" }.Concat(Shown(new[] { "Status" }, new[] { "Error" })).ToArray();
				var table = new ReportTable("{0}: {1}, {2:g}".FormatWith(deployment.PackageName, deployment.Status, deployment.Created), columns);
				foreach (var computer in deployment.OpenComputers())
				{
					table.Rows.Add(new[] { computer.Name }.Concat(Shown(new[] { computer.Status.ToString() }, new[] { computer.Error.Message })).ToArray());
					if (ComputerColumns.HasFlag(DeploymentDetailReportComputerColumns.Steps))
					{
						computer.OpenSteps().ForEach(step => table.Rows.Add(new[] { "    {0}: {1}".FormatWith(step.Order, step.Title) }.Concat(Shown(new[] { step.Status.ToString() }, new[] { step.Error.Message })).ToArray()));
					}
				}
				yield return table;
			}
		}

		/// <summary>The status and error cells, each when its column is shown.</summary>
		[NotNull]
		IEnumerable<string> Shown([NotNull] string[] status, [NotNull] string[] error)
		{
			return (ComputerColumns.HasFlag(DeploymentDetailReportComputerColumns.Status) ? status : new string[0])
				.Concat(ComputerColumns.HasFlag(DeploymentDetailReportComputerColumns.Error) ? error : new string[0]);
		}
	}
}
