using System.Collections.Generic;
using System.Linq;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The report of schedules: their triggers, runs, packages and targets.</summary>
	public sealed class SchedulesXtraReport : Report
	{
		[NotNull]
		readonly List<ScheduleViewModel> _schedules;

		/// <summary>Reports the schedules as they are selected now.</summary>
		public SchedulesXtraReport([NotNull] IEnumerable<ScheduleViewModel> schedules)
		{
			_schedules = schedules.ToList();
		}

		/// <summary>"Schedules".</summary>
		public override string Title => "Schedules";

		/// <summary>One table, a row for each schedule.</summary>
		public override IEnumerable<ReportTable> CreateTables()
		{
			var table = new ReportTable("Schedules", "Name", "Enabled", "Triggers", "Next Run", "Last Run", "Packages", "Targets");
			_schedules.ForEach(item => table.AddRow(item.Name, item.IsEnabled ? "Yes" : "No", item.DisplayText, item.NextRun, item.LastRun, item.Packages.Select(package => package.Name).JoinWith(", "), item.Targets.Select(target => target.Name).JoinWith(", ")));
			return new[] { table };
		}
	}
}
