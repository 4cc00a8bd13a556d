using System;

namespace QuabeNix.ScheduleTriggers
{
	/// <summary>What starts a schedule; its public read-write properties are its settings, saved as its transfer form (a subclass needs a parameterless constructor).</summary>
	public abstract class ScheduleTrigger
	{
		/// <summary>The trigger's id, kept by copies so that an edited trigger can be found again.</summary>
		[NotNull]
		public string Id { get; set; } = Guid.NewGuid().ToString("N");

		/// <summary>Whether the trigger starts the schedule.</summary>
		public bool IsEnabled { get; set; } = true;

		/// <summary>What the trigger does, as lists show it.</summary>
		[NotNull]
		public abstract string DisplayText { get; }

		/// <summary>Returns the first (local) time after the given one when the trigger starts the schedule, or null when time never does.</summary>
		public abstract DateTime? GetNextRun(DateTime after);
	}
}
