// Stand-in for DevExpress WPF controls: row drag and drop in a grid, built on WPF's DragDrop.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid.DragDrop
{
	/// <summary>Set as a grid's DragDropManager: the user drags the selected rows and drops them before or after a row.</summary>
	public class GridDragDropManager : DependencyObject
	{
		private const string RowsFormat = "DevExpress.Xpf.Grid.DragDrop.Rows";

		private GridControl _grid;
		private Point? _dragStart;

		/// <summary>Raised when rows are dropped on the grid.</summary>
		public event EventHandler<GridDropEventArgs> Drop;

		/// <summary>Starts handling drag and drop on a grid.</summary>
		internal void Attach(GridControl grid)
		{
			_grid = grid;
			grid.DataGrid.AllowDrop = true;
			grid.DataGrid.PreviewMouseLeftButtonDown += DataGrid_PreviewMouseLeftButtonDown;
			grid.DataGrid.PreviewMouseMove += DataGrid_PreviewMouseMove;
			grid.DataGrid.DragOver += DataGrid_DragOver;
			grid.DataGrid.Drop += DataGrid_Drop;
		}

		/// <summary>Stops handling drag and drop.</summary>
		internal void Detach()
		{
			_grid.DataGrid.AllowDrop = false;
			_grid.DataGrid.PreviewMouseLeftButtonDown -= DataGrid_PreviewMouseLeftButtonDown;
			_grid.DataGrid.PreviewMouseMove -= DataGrid_PreviewMouseMove;
			_grid.DataGrid.DragOver -= DataGrid_DragOver;
			_grid.DataGrid.Drop -= DataGrid_Drop;
			_grid = null;
		}

		private static T FindAncestor<T>(object source) where T : DependencyObject
		{
			var element = source as DependencyObject;
			while (element != null && !(element is T))
			{
				element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
			}

			return (T) element;
		}

		private void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_dragStart = FindAncestor<DataGridRow>(e.OriginalSource) != null ? e.GetPosition(_grid.DataGrid) : (Point?) null;
		}

		private void DataGrid_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			if (_dragStart == null || e.LeftButton != MouseButtonState.Pressed || _grid.SelectedItems.Count == 0)
			{
				return;
			}

			var moved = e.GetPosition(_grid.DataGrid) - _dragStart.Value;
			if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
			{
				return;
			}

			_dragStart = null;
			var rows = _grid.SelectedItems.Cast<object>().ToArray();
			System.Windows.DragDrop.DoDragDrop(_grid.DataGrid, new DataObject(RowsFormat, rows), DragDropEffects.Move);
		}

		private void DataGrid_DragOver(object sender, DragEventArgs e)
		{
			e.Effects = e.Data.GetDataPresent(RowsFormat) ? DragDropEffects.Move : DragDropEffects.None;
			e.Handled = true;
		}

		private void DataGrid_Drop(object sender, DragEventArgs e)
		{
			var rows = e.Data.GetData(RowsFormat) as object[];
			if (rows == null)
			{
				return;
			}

			e.Handled = true;
			var type = DropTargetType.None;
			var handle = -1;
			var row = FindAncestor<DataGridRow>(e.OriginalSource);
			if (row != null)
			{
				handle = _grid.GetRowHandleByRowObject(row.Item);
				type = e.GetPosition(row).Y < row.ActualHeight / 2 ? DropTargetType.Before : DropTargetType.After;
			}
			else if (FindAncestor<DataGridColumnHeader>(e.OriginalSource) != null)
			{
				type = DropTargetType.Header;
			}

			var args = new GridDropEventArgs(type, handle);
			Drop?.Invoke(this, args);
			if (!args.Handled && handle >= 0)
			{
				MoveRows(rows, _grid.GetRow(handle), type == DropTargetType.After);
			}
		}

		/// <summary>Moves the dropped rows next to the target row in the grid's source list.</summary>
		private void MoveRows(object[] rows, object target, bool after)
		{
			var list = _grid.ItemsSource as IList;
			if (list == null || list.IsReadOnly || list.IsFixedSize || rows.Contains(target))
			{
				return;
			}

			foreach (var row in rows)
			{
				list.Remove(row);
			}

			var index = list.IndexOf(target) + (after ? 1 : 0);
			foreach (var row in rows)
			{
				list.Insert(index++, row);
			}
		}
	}
}
