// Stand-in for DevExpress WPF controls: the data of GridControl.SelectionChanged.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="GridControl.SelectionChanged"/>: the selected rows changed.</summary>
	public class GridSelectionChangedEventArgs : EventArgs
	{
	}
}
