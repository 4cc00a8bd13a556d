using System;
using System.Collections.Generic;
using QuabeNix.Containers;

namespace QuabeNix
{
	/// <summary>A watched list of view models kept in sorted order: each item added goes to its place.</summary>
	public class ViewModelSortedList<T> : ViewModelList<T>
	{
		[NotNull]
		readonly Comparison<T> _comparison;

		/// <summary>Creates an empty list sorted by the items' own order.</summary>
		public ViewModelSortedList()
			: this(Comparer<T>.Default.Compare)
		{
		}

		/// <summary>Creates a list of the items, sorted by their own order.</summary>
		public ViewModelSortedList([NotNull] IEnumerable<T> items)
			: this()
		{
			AddItems(items);
		}

		/// <summary>Creates an empty list sorted by the comparison.</summary>
		public ViewModelSortedList([NotNull] Comparison<T> comparison)
		{
			_comparison = comparison;
		}

		/// <summary>Adds the item at its place in the order (after the items that compare equal).</summary>
		public override void Add(T item)
		{
			int low = 0, high = Count;
			while (low < high)
			{
				var middle = (low + high) / 2;
				if (_comparison(this[middle], item) <= 0)
				{
					low = middle + 1;
				}
				else
				{
					high = middle;
				}
			}
			InsertItem(low, item);
		}

		/// <summary>Fills the list with the source's items and keeps it following the source; a null source (not bound yet) leaves it empty.</summary>
		public void BindTo([CanBeNull] INotifyCollectionView<T> source)
		{
			if (source != null)
			{
				BindTo(source, item => item);
			}
		}
	}
}
