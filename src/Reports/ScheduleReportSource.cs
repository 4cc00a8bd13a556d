using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>What a list of schedules prints: the report of the selected ones, titled with the schedule's name, or "Schedules" for several.</summary>
	public sealed class ScheduleReportSource : ReportSource
	{
		/// <summary>Prints the report of the schedules.</summary>
		public ScheduleReportSource([NotNull] UIElement owner, [NotNull] SchedulesXtraReport report, [NotNull] IEnumerable<Schedule> schedules)
			: base(owner, report, TitleOf(schedules.ToList()))
		{
		}

		[NotNull]
		static string TitleOf([NotNull] List<Schedule> schedules)
		{
			return schedules.Count == 1 ? schedules[0].Name : "Schedules";
		}
	}
}
