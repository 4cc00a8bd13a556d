using System.Collections.Generic;
using System.Linq;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of packages: for each, its details and its steps.</summary>
	public sealed class PackagesXtraReport : Report
	{
		[NotNull]
		readonly PackagesReportDataSet _dataSet;

		/// <summary>Reports the packages of the data set.</summary>
		public PackagesXtraReport([NotNull] PackagesReportDataSet dataSet)
		{
			_dataSet = dataSet;
		}

		/// <summary>The package's name, or "Packages" for several.</summary>
		public override string Title => _dataSet.Packages.Count == 1 ? _dataSet.Packages[0].Name : "Packages";

		/// <summary>A table of each package's steps, titled with its name, version and description.</summary>
		public override IEnumerable<ReportTable> CreateTables()
		{
			foreach (var package in _dataSet.Packages)
			{
				var table = new ReportTable(new[] { package.Name, package.Version, package.Description }.Where(item => item.IsNotEmpty()).JoinWith(" - "), "Step", "Title", "Enabled", "Continue on Error");
				var number = 1;
				package.Steps.ForEach(step => table.AddRow(number++, step.Title, step.IsEnabled ? "Yes" : "No", step.ContinueOnError ? "Yes" : "No"));
				yield return table;
			}
		}
	}
}
