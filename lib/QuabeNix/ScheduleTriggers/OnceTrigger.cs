using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>Starts the schedule once, at a time.</summary>
	public sealed class OnceTrigger : ScheduleTrigger
	{
		/// <summary>The (local) time to start at; by default the next whole hour.</summary>
		public DateTime StartTime { get; set; } = DateTime.Today.AddHours(DateTime.Now.Hour + 1);

		/// <summary>"Once at" and the time.</summary>
		public override string DisplayText => "Once at {0:g}".FormatWith(StartTime);

		/// <summary>The start time when it is after the given time, else none.</summary>
		public override DateTime? GetNextRun(DateTime after)
		{
			// Strictly later: asked at StartTime itself it returns null, so a start that has
			// passed is never repeated. By default, at 23:40 the start is midnight.
			return StartTime > after ? StartTime : null;
		}
	}
}
