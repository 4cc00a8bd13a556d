namespace QuabeNix
{
	/// <summary>Publishes an event that carries one value to the handlers of its <see cref="Subscriber"/>.</summary>
	public sealed class NotifyPublisher<T> : NotifySubscriber<T>
	{
		/// <summary>The side handed out to subscribers.</summary>
		[NotNull]
		public NotifySubscriber<T> Subscriber => this;

		/// <summary>Calls every handler with the value.</summary>
		public void Publish(T value)
		{
			OnPublished(value);
		}
	}
}
