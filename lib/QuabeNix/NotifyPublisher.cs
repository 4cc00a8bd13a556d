namespace QuabeNix
{
	/// <summary>Publishes an event that carries nothing to the handlers of its <see cref="Subscriber"/>.</summary>
	public sealed class NotifyPublisher : NotifySubscriber
	{
		/// <summary>The side handed out to subscribers.</summary>
		[NotNull]
		public NotifySubscriber Subscriber => this;

		/// <summary>Calls every handler.</summary>
		public void Publish()
		{
			OnPublished();
		}
	}
}
