// Stand-in for DevExpress WPF controls: the rows a grid shows, in order, built on WPF's ObservableCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The shown rows (filtered, sorted or flattened); the index of a row is its row handle.</summary>
	internal sealed class RowList : ObservableCollection<object>
	{
		/// <summary>Replaces all rows at once.</summary>
		public void Reset(IEnumerable<object> rows)
		{
			Items.Clear();
			foreach (var row in rows)
			{
				Items.Add(row);
			}

			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
