using System.Collections.Generic;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of a target list: its targets.</summary>
	public sealed class TargetListXtraReport : Report
	{
		[NotNull]
		readonly TargetListViewModel _targetList;

		/// <summary>Reports the target list.</summary>
		public TargetListXtraReport([NotNull] TargetListViewModel targetList)
		{
			_targetList = targetList;
		}

		/// <summary>The target list's name.</summary>
		public override string Title => _targetList.Name;

		/// <summary>One table, a row for each target.</summary>
		public override IEnumerable<ReportTable> CreateTables()
		{
			var table = new ReportTable(_targetList.Name, "Target");
			_targetList.Targets.ForEach(item => table.AddRow(item.Name));
			return new[] { table };
		}
	}
}
