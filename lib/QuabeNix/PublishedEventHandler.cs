namespace QuabeNix
{
	/// <summary>Handles what a <see cref="NotifyEventPublisher{TArgs}"/> publishes: the sender and the event's arguments.</summary>
	public delegate void PublishedEventHandler<in TArgs>(object sender, TArgs e);
}
