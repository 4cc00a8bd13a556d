// Stand-in for DevExpress WPF controls: the view of the tree list.
using System;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The view of a <see cref="TreeListControl"/>: where the children of a row come from, and node events.</summary>
	public class TreeListView : DataViewBase
	{
		private IChildNodesSelector _childNodesSelector;

		/// <summary>Gives the children of each row.</summary>
		public IChildNodesSelector ChildNodesSelector
		{
			get { return _childNodesSelector; }
			set
			{
				_childNodesSelector = value;
				Grid?.RefreshData();
			}
		}

		/// <summary>Raised when the data adds or removes nodes.</summary>
		public event EventHandler<TreeListNodeChangedEventArgs> NodeChanged;

		/// <summary>Raised before the user collapses a node; it stays expanded unless allowed.</summary>
		public event EventHandler<TreeListNodeAllowEventArgs> NodeCollapsing;

		/// <summary>Expands every node.</summary>
		public void ExpandAllNodes()
		{
			(Grid as TreeListControl)?.ExpandAll();
		}

		/// <summary>Raises <see cref="NodeChanged"/>.</summary>
		internal void RaiseNodeChanged()
		{
			NodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs());
		}

		/// <summary>Raises <see cref="NodeCollapsing"/>; whether the node may collapse.</summary>
		internal bool RaiseNodeCollapsing()
		{
			var e = new TreeListNodeAllowEventArgs();
			NodeCollapsing?.Invoke(this, e);
			return e.Allow;
		}
	}
}
