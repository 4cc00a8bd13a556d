using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The view model of a trigger that starts the schedule at a time and again after each interval.</summary>
	public sealed class IntervalTriggerViewModel : ScheduleTriggerViewModel
	{
		/// <summary>Shows the trigger.</summary>
		public IntervalTriggerViewModel([NotNull] IntervalTrigger model)
			: base(model)
		{
		}

		/// <summary>The time of the first start.</summary>
		public DateTime StartTime
		{
			get => ((IntervalTrigger)Model).StartTime;
			set
			{
				((IntervalTrigger)Model).StartTime = value;
				SettingChanged(nameof(StartTime));
			}
		}

		/// <summary>The time between two starts, in whole minutes.</summary>
		public TimeSpan Interval
		{
			get => TimeSpan.FromMinutes(((IntervalTrigger)Model).IntervalMinutes);
			set
			{
				((IntervalTrigger)Model).IntervalMinutes = (int)value.TotalMinutes;
				SettingChanged(nameof(Interval));
			}
		}
	}
}
