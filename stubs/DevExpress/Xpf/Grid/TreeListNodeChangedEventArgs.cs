// Stand-in for DevExpress WPF controls: the data of TreeListView.NodeChanged.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="TreeListView.NodeChanged"/>: nodes were added or removed by the data.</summary>
	public class TreeListNodeChangedEventArgs : EventArgs
	{
	}
}
