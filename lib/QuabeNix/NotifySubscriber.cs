using System;

namespace QuabeNix
{
	/// <summary>The subscribing side of an event that carries nothing, e.g. a licence change.</summary>
	public class NotifySubscriber
	{
		/// <summary>Occurs when the event is published.</summary>
		public event Action Published;

		/// <summary>Adds a handler.</summary>
		public void Subscribe([NotNull] Action handler)
		{
			Published += handler;
		}

		/// <summary>Removes a handler.</summary>
		public void Unsubscribe([NotNull] Action handler)
		{
			Published -= handler;
		}

		/// <summary>Calls every handler.</summary>
		protected void OnPublished()
		{
			Published?.Invoke();
		}
	}
}
