using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The view model of a trigger that starts the schedule once.</summary>
	public sealed class OnceTriggerViewModel : ScheduleTriggerViewModel
	{
		/// <summary>Shows the trigger.</summary>
		public OnceTriggerViewModel([NotNull] OnceTrigger model)
			: base(model)
		{
		}

		/// <summary>The time to start at.</summary>
		public DateTime StartTime
		{
			get => ((OnceTrigger)Model).StartTime;
			set
			{
				((OnceTrigger)Model).StartTime = value;
				SettingChanged(nameof(StartTime));
			}
		}
	}
}
