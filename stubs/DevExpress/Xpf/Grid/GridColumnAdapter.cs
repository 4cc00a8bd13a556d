// Stand-in for DevExpress WPF controls: shows a GridColumn in WPF's DataGrid.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
	/// <summary>The WPF data grid column of a <see cref="GridColumn"/>: header (with a filter button in a grid), width, visibility,
	/// sort glyph, and cells made of <see cref="CellPresenter"/>s.</summary>
	internal sealed class GridColumnAdapter : DataGridColumn
	{
		/// <summary>Creates the WPF column; in a <paramref name="grid"/>, the header has a button opening the column's filter popup.</summary>
		public GridColumnAdapter(GridColumn column, GridControl grid)
		{
			Column = column;
			column.Adapter = this;
			SortMemberPath = "Value";

			var header = new ContentPresenter();
			header.SetBinding(ContentPresenter.ContentProperty, new Binding("Header") { Source = column });
			if (grid == null)
			{
				Header = header;
			}
			else
			{
				var button = new Button { Content = "v", Focusable = false, Padding = new Thickness(2, 0, 2, 0), Margin = new Thickness(4, 0, 0, 0) };
				button.Click += (sender, e) => grid.ShowColumnFilterPopup(column, button);
				DockPanel.SetDock(button, Dock.Right);
				var panel = new DockPanel();
				panel.Children.Add(button);
				panel.Children.Add(header);
				Header = panel;
			}

			UpdateLook();
		}

		/// <summary>The column shown.</summary>
		public GridColumn Column { get; }

		/// <summary>Takes over the column's width, visibility, sorting permission and sort order.</summary>
		public void UpdateLook()
		{
			Width = double.IsNaN(Column.Width) ? DataGridLength.Auto : new DataGridLength(Column.Width);
			Visibility = Column.Visible ? Visibility.Visible : Visibility.Collapsed;
			CanUserSort = Column.AllowSorting != DefaultBoolean.False;
			SortDirection = Column.SortOrder == ColumnSortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending
				: Column.SortOrder == ColumnSortOrder.Descending ? System.ComponentModel.ListSortDirection.Descending
				: (System.ComponentModel.ListSortDirection?) null;
		}

		/// <summary>Makes the shown cells take the column's binding and templates again.</summary>
		public void RefreshCells()
		{
			NotifyPropertyChanged("Cells");
		}

		/// <inheritdoc />
		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			return new CellPresenter(Column);
		}

		/// <inheritdoc />
		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			return new CellPresenter(Column);
		}

		/// <inheritdoc />
		protected override void RefreshCellContent(FrameworkElement element, string propertyName)
		{
			var presenter = (element as DataGridCell)?.Content as CellPresenter;
			if (presenter != null)
			{
				presenter.Refresh();
				return;
			}

			base.RefreshCellContent(element, propertyName);
		}
	}
}
