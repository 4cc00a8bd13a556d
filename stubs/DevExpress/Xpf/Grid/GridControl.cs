// Stand-in for DevExpress WPF controls: the grid, built on WPF's DataGrid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors.Filtering;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
	/// <summary>A grid: the rows of its source filtered by <see cref="FilterCriteria"/> and sorted by the columns' sort orders
	/// (clicking a header sorts by that column, Shift adds it to the sort; its filter button opens the column's filter popup).</summary>
	public class GridControl : DataControlBase
	{
		/// <summary>Identifies <see cref="FilterCriteria"/>.</summary>
		public static readonly DependencyProperty FilterCriteriaProperty = DependencyProperty.Register(
			"FilterCriteria",
			typeof(CriteriaOperator),
			typeof(GridControl),
			new FrameworkPropertyMetadata(null, OnFilterCriteriaChanged));

		private List<object> _sourceRows = new List<object>();
		private GridDragDropManager _dragDropManager;
		private bool _sortingByHeader;

		/// <summary>Creates the grid.</summary>
		public GridControl()
		{
			DataGrid.Sorting += DataGrid_Sorting;
		}

		/// <summary>The filter the shown rows meet (null: all rows).</summary>
		public CriteriaOperator FilterCriteria
		{
			get { return (CriteriaOperator) GetValue(FilterCriteriaProperty); }
			set { SetValue(FilterCriteriaProperty, value); }
		}

		/// <summary>Lets the user drag the selected rows and drop them on the grid.</summary>
		public GridDragDropManager DragDropManager
		{
			get { return _dragDropManager; }
			set
			{
				_dragDropManager?.Detach();
				_dragDropManager = value;
				_dragDropManager?.Attach(this);
			}
		}

		/// <summary>Raised when <see cref="FilterCriteria"/> changes.</summary>
		public event RoutedEventHandler FilterChanged;

		/// <summary>Raised to compare two rows of a column whose SortMode is Custom.</summary>
		public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

		/// <summary>Raised when the selected rows change.</summary>
		public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;

		/// <summary>The row at <paramref name="listSourceRowIndex"/> in the grid's source, or null.</summary>
		public object GetRowByListIndex(int listSourceRowIndex)
		{
			return listSourceRowIndex >= 0 && listSourceRowIndex < _sourceRows.Count ? _sourceRows[listSourceRowIndex] : null;
		}

		/// <summary>The part of <see cref="FilterCriteria"/> on <paramref name="column"/>, or null.</summary>
		public CriteriaOperator GetColumnFilterCriteria(GridColumn column)
		{
			var criteria = FilterCriteria as BinaryOperator;
			return criteria != null && criteria.LeftOperand.PropertyName == column.FieldName ? criteria : null;
		}

		internal override DataViewBase CreateDefaultView()
		{
			return new TableView();
		}

		internal override DataGridColumn CreateAdapter(GridColumn column)
		{
			return new GridColumnAdapter(column, this);
		}

		internal override IEnumerable<object> CreateRows()
		{
			_sourceRows = ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>().ToList();
			IEnumerable<int> indexes = Enumerable.Range(0, _sourceRows.Count).Where(Fits).ToList();

			var sortColumns = Columns.Where(column => column.SortOrder != ColumnSortOrder.None).OrderBy(column => column.SortIndex).ToList();
			if (sortColumns.Count > 0)
			{
				var values = sortColumns.Select(column => _sourceRows.Select(column.GetCellValue).ToList()).ToList();
				indexes = indexes.OrderBy(index => index, Comparer<int>.Create((x, y) => Compare(sortColumns, values, x, y)));
			}

			return indexes.Select(index => _sourceRows[index]);
		}

		internal override void OnSelectionChanged()
		{
			SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
		}

		/// <summary>Shows the rows again in the columns' new sort order.</summary>
		internal void OnColumnSortChanged()
		{
			if (!_sortingByHeader)
			{
				RefreshData();
			}
		}

		/// <summary>Shows the rows that contain the view's new search string.</summary>
		internal void OnSearchStringChanged()
		{
			RefreshData();
			FilterChanged?.Invoke(this, new RoutedEventArgs());
		}

		/// <summary>Opens the filter popup of a column under <paramref name="placementTarget"/>.</summary>
		internal void ShowColumnFilterPopup(GridColumn column, UIElement placementTarget)
		{
			ColumnFilterPopup.Show(column, placementTarget, criteria => ApplyColumnFilter(column, criteria));
		}

		private static int CompareValues(object x, object y)
		{
			if (x == null || y == null)
			{
				return x == null ? (y == null ? 0 : -1) : 1;
			}

			var comparable = x as IComparable;
			if (comparable != null && x.GetType() == y.GetType())
			{
				return comparable.CompareTo(y);
			}

			return string.Compare(
				Convert.ToString(x, CultureInfo.CurrentCulture),
				Convert.ToString(y, CultureInfo.CurrentCulture),
				StringComparison.CurrentCultureIgnoreCase);
		}

		private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = (GridControl) d;
			grid.RefreshData();
			grid.FilterChanged?.Invoke(grid, new RoutedEventArgs());
		}

		/// <summary>Filters on a criterion picked in a column's popup; any other pick clears the column's filter.</summary>
		private void ApplyColumnFilter(GridColumn column, CriteriaOperator criteria)
		{
			if (criteria != null)
			{
				FilterCriteria = criteria;
			}
			else if (column.IsFiltered)
			{
				FilterCriteria = null;
			}
		}

		/// <summary>Compares two source rows by the sorting columns, given each column's cell values of the source rows.</summary>
		private int Compare(List<GridColumn> sortColumns, List<List<object>> values, int index1, int index2)
		{
			for (var i = 0; i < sortColumns.Count; i++)
			{
				var column = sortColumns[i];
				var e = new CustomColumnSortEventArgs(column, index1, index2, values[i][index1], values[i][index2]);
				if (column.SortMode == ColumnSortMode.Custom)
				{
					CustomColumnSort?.Invoke(this, e);
				}

				var result = e.Handled ? e.Result : CompareValues(e.Value1, e.Value2);
				if (result != 0)
				{
					return column.SortOrder == ColumnSortOrder.Descending ? -result : result;
				}
			}

			return 0;
		}

		private bool Fits(int index)
		{
			var search = (View as TableView)?.SearchString;
			if (!string.IsNullOrEmpty(search) && !Columns.Any(column => column.Visible
				&& column.GetDisplayText(column.GetCellValue(_sourceRows[index])).IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0))
			{
				return false;
			}

			var criteria = FilterCriteria as BinaryOperator;
			if (criteria == null)
			{
				return true;
			}

			var column = Columns.FirstOrDefault(item => item.FieldName == criteria.LeftOperand.PropertyName);
			var value = column != null
				? column.GetCellValue(_sourceRows[index])
				: BindingValueReader.Read(new Binding(criteria.LeftOperand.PropertyName), _sourceRows[index]);
			return criteria.Fit(value);
		}

		private void DataGrid_Sorting(object sender, DataGridSortingEventArgs e)
		{
			e.Handled = true;
			var clicked = ((GridColumnAdapter) e.Column).Column;
			var order = clicked.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
			var adding = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
			_sortingByHeader = true;
			try
			{
				if (!adding)
				{
					foreach (var column in Columns.Where(column => column != clicked))
					{
						column.SortOrder = ColumnSortOrder.None;
					}

					clicked.SortIndex = 0;
				}
				else if (clicked.SortOrder == ColumnSortOrder.None)
				{
					clicked.SortIndex = Columns.Count(column => column.SortOrder != ColumnSortOrder.None);
				}

				clicked.SortOrder = order;
			}
			finally
			{
				_sortingByHeader = false;
			}

			RefreshData();
		}
	}
}
