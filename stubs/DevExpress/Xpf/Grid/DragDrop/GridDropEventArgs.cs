// Stand-in for DevExpress WPF controls: the data of GridDragDropManager.Drop.
using System;

namespace DevExpress.Xpf.Grid.DragDrop
{
	/// <summary>The data of <see cref="GridDragDropManager.Drop"/>.</summary>
	public class GridDropEventArgs : EventArgs
	{
		/// <summary>Creates the data for a drop place.</summary>
		public GridDropEventArgs(DropTargetType dropTargetType, int targetRowHandle)
		{
			DropTargetType = dropTargetType;
			TargetRowHandle = targetRowHandle;
		}

		/// <summary>Where the rows were dropped.</summary>
		public DropTargetType DropTargetType { get; }

		/// <summary>The row handle of the row dropped on (-1 when none).</summary>
		public int TargetRowHandle { get; }

		/// <summary>Set when the handler moved the rows itself; else the grid moves them in its source list.</summary>
		public bool Handled { get; set; }
	}
}
