using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>Starts the schedule on a target when the target is seen online (its heartbeat), not at a time.</summary>
	public sealed class HeartbeatTrigger : ScheduleTrigger
	{
		/// <summary>"Heartbeat".</summary>
		public override string DisplayText => "Heartbeat";

		/// <summary>None: a heartbeat, not time, starts the schedule.</summary>
		public override DateTime? GetNextRun(DateTime after)
		{
			return null;
		}
	}
}
