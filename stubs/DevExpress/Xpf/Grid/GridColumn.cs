// Stand-in for DevExpress WPF controls: a grid column, shown through a WPF DataGridColumn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
	/// <summary>A column of a <see cref="GridControl"/> or <see cref="TreeListControl"/>: which value of the row it shows
	/// (<see cref="Binding"/> or <see cref="FieldName"/>), how, and how it sorts and filters.</summary>
	public class GridColumn : FrameworkContentElement
	{
		/// <summary>Identifies <see cref="Header"/>.</summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
			"Header",
			typeof(object),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(null));

		/// <summary>Identifies <see cref="Width"/>.</summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
			"Width",
			typeof(double),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(double.NaN, OnLookChanged));

		/// <summary>Identifies <see cref="Visible"/>.</summary>
		public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
			"Visible",
			typeof(bool),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(true, OnLookChanged));

		/// <summary>Identifies <see cref="SortOrder"/>.</summary>
		public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register(
			"SortOrder",
			typeof(ColumnSortOrder),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(ColumnSortOrder.None, OnSortChanged));

		/// <summary>Identifies <see cref="SortIndex"/>.</summary>
		public static readonly DependencyProperty SortIndexProperty = DependencyProperty.Register(
			"SortIndex",
			typeof(int),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(-1, OnSortChanged));

		/// <summary>Identifies <see cref="CellTemplate"/>.</summary>
		public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
			"CellTemplate",
			typeof(DataTemplate),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(null, OnCellsChanged));

		/// <summary>Identifies <see cref="CellTemplateSelector"/>.</summary>
		public static readonly DependencyProperty CellTemplateSelectorProperty = DependencyProperty.Register(
			"CellTemplateSelector",
			typeof(DataTemplateSelector),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(null, OnCellsChanged));

		/// <summary>Identifies <see cref="DisplayTemplate"/>.</summary>
		public static readonly DependencyProperty DisplayTemplateProperty = DependencyProperty.Register(
			"DisplayTemplate",
			typeof(ControlTemplate),
			typeof(GridColumn),
			new FrameworkPropertyMetadata(null, OnCellsChanged));

		private BindingBase _binding;
		private string _fieldName;
		private DefaultBoolean _allowSorting;
		private UnboundColumnType _unboundType;

		/// <summary>The column header.</summary>
		public object Header
		{
			get { return GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		/// <summary>The width in device-independent pixels (NaN: fit the content).</summary>
		public double Width
		{
			get { return (double) GetValue(WidthProperty); }
			set { SetValue(WidthProperty, value); }
		}

		/// <summary>Whether the column is shown.</summary>
		public bool Visible
		{
			get { return (bool) GetValue(VisibleProperty); }
			set { SetValue(VisibleProperty, value); }
		}

		/// <summary>The binding giving the cell value from the row.</summary>
		public BindingBase Binding
		{
			get { return _binding; }
			set
			{
				_binding = value;
				OnValuesChanged();
			}
		}

		/// <summary>The row field shown when there is no <see cref="Binding"/>; by default the binding's path.
		/// Filter criteria name the column by it.</summary>
		public string FieldName
		{
			get
			{
				var binding = _binding as Binding;
				return _fieldName ?? (binding != null && binding.Path != null ? binding.Path.Path : string.Empty);
			}
			set
			{
				_fieldName = value;
				OnValuesChanged();
			}
		}

		/// <summary>The type the values take (String: they are turned into text).</summary>
		public UnboundColumnType UnboundType
		{
			get { return _unboundType; }
			set
			{
				_unboundType = value;
				OnValuesChanged();
			}
		}

		/// <summary>How rows are compared when the column sorts.</summary>
		public ColumnSortMode SortMode { get; set; }

		/// <summary>The sort order of the column.</summary>
		public ColumnSortOrder SortOrder
		{
			get { return (ColumnSortOrder) GetValue(SortOrderProperty); }
			set { SetValue(SortOrderProperty, value); }
		}

		/// <summary>The column's place among the sorting columns (0 sorts first).</summary>
		public int SortIndex
		{
			get { return (int) GetValue(SortIndexProperty); }
			set { SetValue(SortIndexProperty, value); }
		}

		/// <summary>Whether clicking the header sorts by the column (False: it does not).</summary>
		public DefaultBoolean AllowSorting
		{
			get { return _allowSorting; }
			set
			{
				_allowSorting = value;
				Adapter?.UpdateLook();
			}
		}

		/// <summary>The template of the cells; its DataContext is an <see cref="EditGridCellData"/>.</summary>
		public DataTemplate CellTemplate
		{
			get { return (DataTemplate) GetValue(CellTemplateProperty); }
			set { SetValue(CellTemplateProperty, value); }
		}

		/// <summary>Chooses the template of each cell from its <see cref="EditGridCellData"/>.</summary>
		public DataTemplateSelector CellTemplateSelector
		{
			get { return (DataTemplateSelector) GetValue(CellTemplateSelectorProperty); }
			set { SetValue(CellTemplateSelectorProperty, value); }
		}

		/// <summary>The template of the control showing each cell (used when there is no cell template);
		/// its DataContext is an <see cref="EditGridCellData"/>.</summary>
		public ControlTemplate DisplayTemplate
		{
			get { return (ControlTemplate) GetValue(DisplayTemplateProperty); }
			set { SetValue(DisplayTemplateProperty, value); }
		}

		/// <summary>The view of the control holding the column.</summary>
		public DataViewBase View
		{
			get { return Owner?.View; }
		}

		/// <summary>Whether the grid's filter is on this column.</summary>
		public bool IsFiltered
		{
			get
			{
				var grid = Owner as GridControl;
				return grid != null && grid.GetColumnFilterCriteria(this) != null;
			}
		}

		/// <summary>The control holding the column.</summary>
		internal DataControlBase Owner { get; set; }

		/// <summary>The WPF column showing this column.</summary>
		internal GridColumnAdapter Adapter { get; set; }

		/// <summary>The binding read for the cell values: <see cref="Binding"/>, else one on <see cref="FieldName"/>.</summary>
		internal BindingBase ActualBinding
		{
			get
			{
				if (_binding != null)
				{
					return _binding;
				}

				return string.IsNullOrEmpty(_fieldName) ? null : new Binding(_fieldName);
			}
		}

		/// <summary>Fills the popup opened by the header's filter button: "(All)" then each value found in the column.</summary>
		protected internal virtual void ShowFilterPopup(FilterPopupEventArgs e)
		{
			var items = new List<CustomComboBoxItem> { new CustomComboBoxItem { DisplayValue = "(All)", EditValue = new CustomComboBoxItem() } };
			var source = Owner == null ? null : Owner.ItemsSource;
			if (source != null)
			{
				items.AddRange(source.Cast<object>()
					.Select(GetCellValue)
					.Distinct()
					.Select(value => new CustomComboBoxItem { DisplayValue = GetDisplayText(value), EditValue = new BinaryOperator(FieldName, value) })
					.OrderBy(item => (string) item.DisplayValue, StringComparer.CurrentCultureIgnoreCase));
			}

			e.ComboBoxEdit.ItemsSource = items;
			e.Handled = true;
		}

		/// <summary>Lets a derived column change the text a cell shows for its value.</summary>
		protected internal virtual void OnCustomColumnDisplayText(CustomColumnDisplayTextEventArgs e)
		{
		}

		/// <summary>The cell value of a row.</summary>
		internal object GetCellValue(object row)
		{
			return CoerceCellValue(BindingValueReader.Read(ActualBinding, row));
		}

		/// <summary>A value as the column takes it (see <see cref="UnboundType"/>).</summary>
		internal object CoerceCellValue(object value)
		{
			return UnboundType == UnboundColumnType.String && value != null ? Convert.ToString(value, CultureInfo.CurrentCulture) : value;
		}

		/// <summary>The text a cell shows for a value.</summary>
		internal string GetDisplayText(object value)
		{
			var e = new CustomColumnDisplayTextEventArgs(value, Convert.ToString(value, CultureInfo.CurrentCulture));
			OnCustomColumnDisplayText(e);
			return e.DisplayText;
		}

		private static void OnLookChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((GridColumn) d).Adapter?.UpdateLook();
		}

		private static void OnSortChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var column = (GridColumn) d;
			column.Adapter?.UpdateLook();
			(column.Owner as GridControl)?.OnColumnSortChanged();
		}

		private static void OnCellsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((GridColumn) d).Adapter?.RefreshCells();
		}

		private void OnValuesChanged()
		{
			Adapter?.RefreshCells();
			Owner?.RefreshData();
		}
	}
}
