using System;

namespace QuabeNix
{
	/// <summary>The subscribing side of an event published with a sender and arguments, e.g. a collection's Changed.</summary>
	public class NotifyEventSubscriber<TArgs> : INotifyEventSubscriber<TArgs>
	{
		/// <summary>Occurs when the event is published.</summary>
		public event PublishedEventHandler<TArgs> Published;

		/// <summary>Adds a handler.</summary>
		public void Subscribe([NotNull] PublishedEventHandler<TArgs> handler)
		{
			Published += OfExactType(handler);
		}

		/// <summary>Removes a handler.</summary>
		public void Unsubscribe([NotNull] PublishedEventHandler<TArgs> handler)
		{
			Published -= OfExactType(handler);
		}

		/// <summary>
		/// Returns the handler as a delegate of exactly this publisher's type: one given through <see cref="INotifyEventSubscriber{TArgs}"/>
		/// may be of a handler type for a base of <typeparamref name="TArgs"/>, which can't be combined with the others.
		/// </summary>
		[NotNull]
		static PublishedEventHandler<TArgs> OfExactType([NotNull] PublishedEventHandler<TArgs> handler)
		{
			return handler.GetType() == typeof(PublishedEventHandler<TArgs>)
				? handler
				: (PublishedEventHandler<TArgs>)Delegate.CreateDelegate(typeof(PublishedEventHandler<TArgs>), handler.Target, handler.Method);
		}

		/// <summary>Calls every handler.</summary>
		protected void OnPublished([CanBeNull] object sender, TArgs e)
		{
			Published?.Invoke(sender, e);
		}
	}
}
