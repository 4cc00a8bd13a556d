using System;

namespace QuabeNix.Containers
{
	/// <summary>Tells that a change of many items starts or has ended.</summary>
	public sealed class BulkChangeEventArgs : EventArgs
	{
		/// <summary>The arguments published when a bulk change starts.</summary>
		[NotNull]
		public static readonly BulkChangeEventArgs Starting = new BulkChangeEventArgs(true);

		/// <summary>The arguments published when a bulk change has ended.</summary>
		[NotNull]
		public static readonly BulkChangeEventArgs Ended = new BulkChangeEventArgs(false);

		BulkChangeEventArgs(bool isStarting)
		{
			IsStarting = isStarting;
		}

		/// <summary>True when the bulk change starts, false when it has ended.</summary>
		public bool IsStarting { get; }
	}
}
