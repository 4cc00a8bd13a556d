using System.Collections.Generic;
using System.Collections.Specialized;

namespace QuabeNix.Containers
{
	/// <summary>A read-only view of a watched collection: its items, and the changes to them.</summary>
	public interface INotifyCollectionView<T> : IReadOnlyCollection<T>, INotifyCollectionChanged
	{
		/// <summary>Published for every item that leaves or comes into the collection.</summary>
		[NotNull]
		INotifyEventSubscriber<WatchCollectionChangeEventArgs<T>> Changed { get; }
	}
}
