using System;

namespace QuabeNix
{
	/// <summary>The subscribing side of an event that carries one value, e.g. the item to go to.</summary>
	public class NotifySubscriber<T>
	{
		/// <summary>Occurs when the event is published.</summary>
		public event Action<T> Published;

		/// <summary>Adds a handler.</summary>
		public void Subscribe([NotNull] Action<T> handler)
		{
			Published += handler;
		}

		/// <summary>Removes a handler.</summary>
		public void Unsubscribe([NotNull] Action<T> handler)
		{
			Published -= handler;
		}

		/// <summary>Calls every handler with the value.</summary>
		public void OnPublished(T value)
		{
			Published?.Invoke(value);
		}
	}
}
