using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace QuabeNix.Containers
{
	/// <summary>
	/// A collection that publishes every item leaving or coming in (<see cref="Changed"/>), brackets changes of many items
	/// (<see cref="BulkChange"/>), and raises <see cref="CollectionChanged"/> and a change of <see cref="Count"/> so that bindings follow it.
	/// </summary>
	public abstract class WatchCollectionBase<T, TArgs> : ICollection<T>, IReadOnlyList<T>, INotifyCollectionView<T>, INotifyPropertyChanged
		where TArgs : WatchCollectionChangeEventArgs<T>
	{
		[NotNull]
		readonly List<T> _items = new List<T>();

		[NotNull]
		readonly NotifyEventPublisher<TArgs> _changed = new NotifyEventPublisher<TArgs>();

		[NotNull]
		readonly NotifyEventPublisher<BulkChangeEventArgs> _bulkChange = new NotifyEventPublisher<BulkChangeEventArgs>();

		int _bulkChangeDepth;

		/// <summary>Published for every item that leaves or comes in.</summary>
		[NotNull]
		public NotifyEventSubscriber<TArgs> Changed => _changed.Subscriber;

		INotifyEventSubscriber<WatchCollectionChangeEventArgs<T>> INotifyCollectionView<T>.Changed => Changed;

		/// <summary>Published when a change of many items starts and when it has ended.</summary>
		[NotNull]
		public NotifyEventSubscriber<BulkChangeEventArgs> BulkChange => _bulkChange.Subscriber;

		/// <summary>Raised for bindings; a bulk change raises one reset when it has ended.</summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>Raised for bindings when <see cref="Count"/>, the items by index and what derives from them (e.g. a selection's Single) may have changed.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>The number of items.</summary>
		public int Count => _items.Count;

		/// <summary>The item at the index.</summary>
		public T this[int index] => _items[index];

		bool ICollection<T>.IsReadOnly => false;

		/// <summary>Adds the item.</summary>
		public virtual void Add(T item)
		{
			InsertItem(_items.Count, item);
		}

		/// <summary>Removes the item; returns false when it was not there.</summary>
		public bool Remove(T item)
		{
			var index = _items.IndexOf(item);
			if (index < 0)
			{
				return false;
			}
			RemoveItemAt(index);
			return true;
		}

		/// <summary>Removes every item.</summary>
		public void Clear()
		{
			InBulkChange(() =>
			{
				while (_items.Count > 0)
				{
					RemoveItemAt(_items.Count - 1);
				}
			});
		}

		/// <summary>Adds the items as one bulk change.</summary>
		public void AddItems([NotNull] IEnumerable<T> items)
		{
			var newItems = items.ToList();
			InBulkChange(() => newItems.ForEach(Add));
		}

		/// <summary>Removes the items as one bulk change.</summary>
		public void RemoveItems([NotNull] IEnumerable<T> items)
		{
			var oldItems = items.ToList();
			InBulkChange(() => oldItems.ForEach(item => Remove(item)));
		}

		/// <summary>Removes the items that match, as one bulk change; returns how many were removed.</summary>
		public int RemoveWhere([NotNull] Predicate<T> match)
		{
			var oldItems = _items.Where(item => match(item)).ToList();
			RemoveItems(oldItems);
			return oldItems.Count;
		}

		/// <summary>Tells whether the item is in the collection.</summary>
		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		/// <summary>Returns the item's index, or -1.</summary>
		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}

		/// <summary>Copies the items to the array.</summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			_items.CopyTo(array, arrayIndex);
		}

		/// <summary>Enumerates the items.</summary>
		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>Creates the arguments that <see cref="Changed"/> publishes.</summary>
		[NotNull]
		protected abstract TArgs CreateChangeArgs(bool hasOldItem, T oldItem, bool hasNewItem, T newItem);

		/// <summary>Inserts the item at the index and publishes it.</summary>
		protected void InsertItem(int index, T item)
		{
			_items.Insert(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			_changed.Publish(this, CreateChangeArgs(false, default, true, item));
		}

		/// <summary>Removes the item at the index and publishes it.</summary>
		protected void RemoveItemAt(int index)
		{
			var item = _items[index];
			_items.RemoveAt(index);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			_changed.Publish(this, CreateChangeArgs(true, item, false, default));
		}

		/// <summary>Replaces the item at the index and publishes both.</summary>
		protected void SetItem(int index, T item)
		{
			var oldItem = _items[index];
			_items[index] = item;
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
			_changed.Publish(this, CreateChangeArgs(true, oldItem, true, item));
		}

		/// <summary>Runs the changes as one bulk change: published before and after, with one reset for bindings at the end.</summary>
		protected void InBulkChange([NotNull] Action changes)
		{
			if (_bulkChangeDepth++ == 0)
			{
				_bulkChange.Publish(this, BulkChangeEventArgs.Starting);
			}
			try
			{
				changes();
			}
			finally
			{
				if (--_bulkChangeDepth == 0)
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
					_bulkChange.Publish(this, BulkChangeEventArgs.Ended);
				}
			}
		}

		void OnCollectionChanged([NotNull] NotifyCollectionChangedEventArgs e)
		{
			if (_bulkChangeDepth == 0 || e.Action == NotifyCollectionChangedAction.Reset)
			{
				CollectionChanged?.Invoke(this, e);
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
			}
		}
	}
}
