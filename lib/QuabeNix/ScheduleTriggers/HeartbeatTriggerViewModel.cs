namespace QuabeNix.ScheduleTriggers
{
	/// <summary>The view model of a heartbeat trigger (it has no settings).</summary>
	public sealed class HeartbeatTriggerViewModel : ScheduleTriggerViewModel
	{
		/// <summary>Shows the trigger.</summary>
		public HeartbeatTriggerViewModel([NotNull] HeartbeatTrigger model)
			: base(model)
		{
		}
	}
}
