using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>Starts the schedule at a time and again each time an interval has passed.</summary>
	public sealed class IntervalTrigger : ScheduleTrigger
	{
		/// <summary>The (local) time of the first start; by default the next whole hour.</summary>
		public DateTime StartTime { get; set; } = DateTime.Today.AddHours(DateTime.Now.Hour + 1);

		/// <summary>The minutes between two starts; by default a day.</summary>
		public int IntervalMinutes { get; set; } = 24 * 60;

		/// <summary>"Every" the interval "from" the first start.</summary>
		public override string DisplayText => "Every {0} from {1:g}".FormatWith(TimeSpan.FromMinutes(IntervalMinutes), StartTime);

		/// <summary>The first start after the given time: the start time, or the start time plus a whole number of intervals.</summary>
		public override DateTime? GetNextRun(DateTime after)
		{
			if (StartTime > after)
			{
				return StartTime;
			}
			if (IntervalMinutes <= 0)
			{
				return null;
			}
			var interval = TimeSpan.FromMinutes(IntervalMinutes);
			return StartTime + interval * ((after - StartTime).Ticks / interval.Ticks + 1);
		}
	}
}
