// Stand-in for DevExpress WPF controls: the data of TreeListView.NodeCollapsing.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The data of <see cref="TreeListView.NodeCollapsing"/>.</summary>
	public class TreeListNodeAllowEventArgs : EventArgs
	{
		/// <summary>Set to false to keep the node expanded.</summary>
		public bool Allow { get; set; } = true;
	}
}
