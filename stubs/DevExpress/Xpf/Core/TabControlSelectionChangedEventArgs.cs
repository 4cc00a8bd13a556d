// Stand-in for DevExpress WPF controls: the data of DXTabControl.SelectionChanged.
using System;

namespace DevExpress.Xpf.Core
{
	/// <summary>The data of <see cref="DXTabControl.SelectionChanged"/>.</summary>
	public class TabControlSelectionChangedEventArgs : EventArgs
	{
		/// <summary>Creates the data for the newly selected tab.</summary>
		public TabControlSelectionChangedEventArgs(object newSelectedItem)
		{
			NewSelectedItem = newSelectedItem;
		}

		/// <summary>The tab now selected.</summary>
		public object NewSelectedItem { get; }
	}
}
