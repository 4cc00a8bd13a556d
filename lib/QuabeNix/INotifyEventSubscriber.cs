namespace QuabeNix
{
	/// <summary>Where handlers subscribe to an event published with a sender and arguments.</summary>
	public interface INotifyEventSubscriber<out TArgs>
	{
		/// <summary>Adds a handler.</summary>
		void Subscribe([NotNull] PublishedEventHandler<TArgs> handler);

		/// <summary>Removes a handler.</summary>
		void Unsubscribe([NotNull] PublishedEventHandler<TArgs> handler);
	}
}
