using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.Containers
{
	/// <summary>A watched list: its items keep the order they were put in.</summary>
	public class WatchList<T> : WatchCollectionBase<T, WatchListChangeEventArgs<T>>, IList<T>
	{
		[CanBeNull]
		WatchListView<T> _view;

		/// <summary>A read-only view of this list.</summary>
		[NotNull]
		public WatchListView<T> View => _view ??= new WatchListView<T>(this);

		/// <summary>The item at the index; setting it replaces the item there.</summary>
		public new T this[int index]
		{
			get => base[index];
			set => SetItem(index, value);
		}

		/// <summary>Inserts the item at the index.</summary>
		public void Insert(int index, T item)
		{
			InsertItem(index, item);
		}

		/// <summary>Inserts the item right after <paramref name="existing"/>, or at the end when that is not in the list.</summary>
		public void InsertAfter(T existing, T item)
		{
			var index = IndexOf(existing);
			InsertItem(index < 0 ? Count : index + 1, item);
		}

		/// <summary>Removes the item at the index.</summary>
		public void RemoveAt(int index)
		{
			RemoveItemAt(index);
		}

		/// <summary>Puts the items in their own order, as one bulk change.</summary>
		public void Sort()
		{
			var sorted = this.OrderBy(item => item).ToList();
			InBulkChange(() => this.ResetWith(sorted));
		}

		/// <inheritdoc />
		protected override WatchListChangeEventArgs<T> CreateChangeArgs(bool hasOldItem, T oldItem, bool hasNewItem, T newItem)
		{
			return new WatchListChangeEventArgs<T>(hasOldItem, oldItem, hasNewItem, newItem);
		}
	}
}
