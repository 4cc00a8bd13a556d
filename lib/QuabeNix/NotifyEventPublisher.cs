namespace QuabeNix
{
	/// <summary>Publishes an event with a sender and arguments to the handlers of its <see cref="Subscriber"/>.</summary>
	public sealed class NotifyEventPublisher<TArgs> : NotifyEventSubscriber<TArgs>
	{
		/// <summary>The side handed out to subscribers.</summary>
		[NotNull]
		public NotifyEventSubscriber<TArgs> Subscriber => this;

		/// <summary>Calls every handler with the sender and arguments.</summary>
		public void Publish([CanBeNull] object sender, TArgs e)
		{
			OnPublished(sender, e);
		}
	}
}
