// Stand-in for DevExpress WPF controls: the data of DataControlBase.SelectedItemChanged.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="DataControlBase.SelectedItemChanged"/>.</summary>
	public class SelectedItemChangedEventArgs : EventArgs
	{
		/// <summary>Creates the data for the newly selected row.</summary>
		public SelectedItemChangedEventArgs(object newItem)
		{
			NewItem = newItem;
		}

		/// <summary>The row now selected, or null.</summary>
		public object NewItem { get; }
	}
}
