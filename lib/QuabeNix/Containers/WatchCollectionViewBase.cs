using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace QuabeNix.Containers
{
	/// <summary>A read-only view of a watched collection: its items and its change events, without the means to change it.</summary>
	public abstract class WatchCollectionViewBase<T, TArgs> : IReadOnlyList<T>, INotifyCollectionView<T>
		where TArgs : WatchCollectionChangeEventArgs<T>
	{
		[NotNull]
		readonly WatchCollectionBase<T, TArgs> _source;

		/// <summary>Shows the source collection.</summary>
		protected WatchCollectionViewBase([NotNull] WatchCollectionBase<T, TArgs> source)
		{
			_source = source;
			_source.CollectionChanged += (sender, e) => CollectionChanged?.Invoke(this, e);
		}

		/// <summary>Published for every item that leaves or comes into the source.</summary>
		[NotNull]
		public NotifyEventSubscriber<TArgs> Changed => _source.Changed;

		INotifyEventSubscriber<WatchCollectionChangeEventArgs<T>> INotifyCollectionView<T>.Changed => Changed;

		/// <summary>Published when a change of many items of the source starts and when it has ended.</summary>
		[NotNull]
		public NotifyEventSubscriber<BulkChangeEventArgs> BulkChange => _source.BulkChange;

		/// <summary>Raised for bindings when the source changes.</summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>The number of items.</summary>
		public int Count => _source.Count;

		/// <summary>The item at the index.</summary>
		public T this[int index] => _source[index];

		/// <summary>Tells whether the item is in the source.</summary>
		public bool Contains(T item)
		{
			return _source.Contains(item);
		}

		/// <summary>Enumerates the items.</summary>
		public IEnumerator<T> GetEnumerator()
		{
			return _source.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
