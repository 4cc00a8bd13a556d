using System;

namespace QuabeNix.Containers
{
	/// <summary>Tells which item left a watched collection and which came in (a replacement does both).</summary>
	public class WatchCollectionChangeEventArgs<T> : EventArgs
	{
		/// <summary>Describes the change.</summary>
		public WatchCollectionChangeEventArgs(bool hasOldItem, T oldItem, bool hasNewItem, T newItem)
		{
			HasOldItem = hasOldItem;
			OldItem = oldItem;
			HasNewItem = hasNewItem;
			NewItem = newItem;
		}

		/// <summary>Whether an item left the collection.</summary>
		public bool HasOldItem { get; }

		/// <summary>The item that left the collection, when <see cref="HasOldItem"/>.</summary>
		public T OldItem { get; }

		/// <summary>Whether an item came into the collection.</summary>
		public bool HasNewItem { get; }

		/// <summary>The item that came into the collection, when <see cref="HasNewItem"/>.</summary>
		public T NewItem { get; }
	}
}
