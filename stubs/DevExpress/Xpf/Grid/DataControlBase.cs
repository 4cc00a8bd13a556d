// Stand-in for DevExpress WPF controls: the base of the grid and the tree list, built on WPF's DataGrid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
	/// <summary>A data control showing the rows of <see cref="ItemsSource"/> in <see cref="Columns"/>, with selection and a focused row.
	/// A row handle is a row's position among the rows shown.</summary>
	public abstract class DataControlBase : Control
	{
		/// <summary>Identifies <see cref="ItemsSource"/>.</summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
			"ItemsSource",
			typeof(IEnumerable),
			typeof(DataControlBase),
			new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

		/// <summary>Identifies <see cref="View"/>.</summary>
		public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
			"View",
			typeof(DataViewBase),
			typeof(DataControlBase),
			new FrameworkPropertyMetadata(null, OnViewChanged));

		/// <summary>Identifies <see cref="SelectedItem"/>.</summary>
		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
			"SelectedItem",
			typeof(object),
			typeof(DataControlBase),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

		/// <summary>Identifies <see cref="CurrentItem"/>.</summary>
		public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
			"CurrentItem",
			typeof(object),
			typeof(DataControlBase),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentItemChanged));

		/// <summary>Identifies <see cref="SelectionMode"/>.</summary>
		public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
			"SelectionMode",
			typeof(MultiSelectMode),
			typeof(DataControlBase),
			new FrameworkPropertyMetadata(MultiSelectMode.None, OnSelectionModeChanged));

		private readonly List<GridColumn> _attachedColumns = new List<GridColumn>();
		private readonly RowList _rows = new RowList();
		private readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
		private bool _syncingSelection;
		private bool _syncingCurrent;

		/// <summary>Creates the control with its default view.</summary>
		protected DataControlBase()
		{
			Columns = new ObservableCollection<GridColumn>();
			Columns.CollectionChanged += (sender, e) => AttachColumns();
			_selectedItems.CollectionChanged += SelectedItems_CollectionChanged;

			DataGrid = new RowGrid
			{
				AutoGenerateColumns = false,
				CanUserAddRows = false,
				CanUserDeleteRows = false,
				IsReadOnly = true,
				HeadersVisibility = DataGridHeadersVisibility.Column,
				SelectionUnit = DataGridSelectionUnit.FullRow,
				SelectionMode = DataGridSelectionMode.Single,
				ClipboardCopyMode = DataGridClipboardCopyMode.None,
				ItemsSource = _rows
			};
			DataGrid.SelectionChanged += DataGrid_SelectionChanged;
			DataGrid.CurrentCellChanged += DataGrid_CurrentCellChanged;
			AddVisualChild(DataGrid);

			View = CreateDefaultView();
		}

		/// <summary>The rows shown.</summary>
		public IEnumerable ItemsSource
		{
			get { return (IEnumerable) GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>The columns shown.</summary>
		public ObservableCollection<GridColumn> Columns { get; }

		/// <summary>The view (display options and focused row).</summary>
		public DataViewBase View
		{
			get { return (DataViewBase) GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}

		/// <summary>The selected row (setting it selects that row alone).</summary>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>The selected rows; the collection follows the selection, and changing it changes the selection.
		/// Setting it selects the given rows.</summary>
		public IList SelectedItems
		{
			get { return _selectedItems; }
			set
			{
				_syncingSelection = true;
				try
				{
					_selectedItems.Clear();
					foreach (var item in value ?? new object[0])
					{
						_selectedItems.Add(item);
					}
				}
				finally
				{
					_syncingSelection = false;
				}

				ApplySelection();
				OnSelectionChanged();
			}
		}

		/// <summary>The focused row.</summary>
		public object CurrentItem
		{
			get { return GetValue(CurrentItemProperty); }
			set { SetValue(CurrentItemProperty, value); }
		}

		/// <summary>Whether one or many rows may be selected.</summary>
		public MultiSelectMode SelectionMode
		{
			get { return (MultiSelectMode) GetValue(SelectionModeProperty); }
			set { SetValue(SelectionModeProperty, value); }
		}

		/// <summary>The number of rows shown.</summary>
		public int VisibleRowCount
		{
			get { return _rows.Count; }
		}

		/// <summary>Raised when <see cref="ItemsSource"/> is replaced.</summary>
		public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;

		/// <summary>Raised when <see cref="SelectedItem"/> changes.</summary>
		public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

		/// <summary>Raised when Ctrl+V is pressed in the control.</summary>
		public event EventHandler<PastingFromClipboardEventArgs> PastingFromClipboard;

		/// <summary>The WPF data grid showing the rows.</summary>
		internal DataGrid DataGrid { get; }

		/// <inheritdoc />
		protected override IEnumerator LogicalChildren
		{
			get { return _attachedColumns.Cast<object>().Concat(View == null ? new object[0] : new object[] { View }).GetEnumerator(); }
		}

		/// <inheritdoc />
		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		/// <summary>Clears the selection.</summary>
		public void UnselectAll()
		{
			_selectedItems.Clear();
		}

		/// <summary>The focused row.</summary>
		public object GetFocusedRow()
		{
			return CurrentItem;
		}

		/// <summary>The row shown at <paramref name="rowHandle"/>, or null.</summary>
		public object GetRow(int rowHandle)
		{
			return rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : null;
		}

		/// <summary>The row handle of a row, or -1 when it is not shown.</summary>
		public int GetRowHandleByRowObject(object row)
		{
			// A row not shown gives -1 in this stub, unlike DevExpress, which returns
			// DataControlBase.InvalidRowHandle and keeps negative handles for group rows.
			return _rows.IndexOf(row);
		}

		/// <summary>The row handles of the selected rows.</summary>
		public int[] GetSelectedRowHandles()
		{
			return _selectedItems.Select(item => _rows.IndexOf(item)).Where(handle => handle >= 0).ToArray();
		}

		/// <summary>The text the cell of <paramref name="column"/> shows in the row at <paramref name="rowHandle"/>.</summary>
		public string GetCellDisplayText(int rowHandle, GridColumn column)
		{
			return column.GetDisplayText(column.GetCellValue(GetRow(rowHandle)));
		}

		/// <summary>Builds the shown rows again from the source (filter, sort and tree applied), keeping the selection
		/// of the rows still shown (the selection changes when selected rows are gone).</summary>
		public void RefreshData()
		{
			var current = CurrentItem;
			var gone = new List<object>();
			_syncingSelection = true;
			_syncingCurrent = true;
			try
			{
				_rows.Reset(CreateRows().ToList());
				gone.AddRange(_selectedItems.Where(item => !_rows.Contains(item)));
				gone.ForEach(item => _selectedItems.Remove(item));

				var row = _rows.Contains(current) ? current : null;
				DataGrid.CurrentItem = row;
				CurrentItem = row;
			}
			finally
			{
				_syncingSelection = false;
				_syncingCurrent = false;
			}

			ApplySelection();
			if (gone.Count > 0)
			{
				OnSelectionChanged();
			}
		}

		/// <inheritdoc />
		protected override Visual GetVisualChild(int index)
		{
			return DataGrid;
		}

		/// <inheritdoc />
		protected override Size MeasureOverride(Size constraint)
		{
			DataGrid.Measure(constraint);
			return DataGrid.DesiredSize;
		}

		/// <inheritdoc />
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			DataGrid.Arrange(new Rect(arrangeBounds));
			return arrangeBounds;
		}

		/// <summary>Raises <see cref="PastingFromClipboard"/> on Ctrl+V.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled && e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
			{
				var args = new PastingFromClipboardEventArgs();
				PastingFromClipboard?.Invoke(this, args);
				e.Handled = args.Handled;
			}
		}

		/// <summary>The view used until another is set.</summary>
		internal abstract DataViewBase CreateDefaultView();

		/// <summary>The rows to show, in order.</summary>
		internal abstract IEnumerable<object> CreateRows();

		/// <summary>The WPF column showing a column.</summary>
		internal abstract DataGridColumn CreateAdapter(GridColumn column);

		/// <summary>Called when the source's rows changed.</summary>
		internal virtual void OnSourceChanged()
		{
			RefreshData();
		}

		/// <summary>Called after the selection changed.</summary>
		internal virtual void OnSelectionChanged()
		{
		}

		private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (DataControlBase) d;
			var oldSource = e.OldValue as INotifyCollectionChanged;
			if (oldSource != null)
			{
				oldSource.CollectionChanged -= control.Source_CollectionChanged;
			}

			var newSource = e.NewValue as INotifyCollectionChanged;
			if (newSource != null)
			{
				newSource.CollectionChanged += control.Source_CollectionChanged;
			}

			control.OnSourceChanged();
			control.ItemsSourceChanged?.Invoke(control, new ItemsSourceChangedEventArgs());
		}

		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (DataControlBase) d;
			var oldView = (DataViewBase) e.OldValue;
			if (oldView != null)
			{
				oldView.Grid = null;
				control.RemoveLogicalChild(oldView);
			}

			var newView = (DataViewBase) e.NewValue;
			if (newView != null)
			{
				newView.Grid = control;
				control.AddLogicalChild(newView);
			}
		}

		private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (DataControlBase) d;
			if (!control._syncingSelection)
			{
				control.SelectedItems = e.NewValue == null ? new object[0] : new[] { e.NewValue };
			}

			if (e.NewValue != null)
			{
				control.CurrentItem = e.NewValue;
			}

			control.SelectedItemChanged?.Invoke(control, new SelectedItemChangedEventArgs(e.NewValue));
		}

		private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (DataControlBase) d;
			if (control._syncingCurrent)
			{
				return;
			}

			control._syncingCurrent = true;
			try
			{
				var row = control._rows.Contains(e.NewValue) ? e.NewValue : null;
				control.DataGrid.CurrentItem = row;
				control.CurrentItem = row;
				if (row != null)
				{
					control.DataGrid.ScrollIntoView(row);
				}
			}
			finally
			{
				control._syncingCurrent = false;
			}
		}

		private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = (DataControlBase) d;
			control.DataGrid.SelectionMode = (MultiSelectMode) e.NewValue == MultiSelectMode.Row
				? DataGridSelectionMode.Extended
				: DataGridSelectionMode.Single;
			control.ApplySelection();
		}

		private void AttachColumns()
		{
			foreach (var column in _attachedColumns)
			{
				column.Owner = null;
				column.Adapter = null;
				RemoveLogicalChild(column);
			}

			_attachedColumns.Clear();
			DataGrid.Columns.Clear();
			foreach (var column in Columns)
			{
				column.Owner = this;
				AddLogicalChild(column);
				_attachedColumns.Add(column);
				DataGrid.Columns.Add(CreateAdapter(column));
			}

			RefreshData();
		}

		/// <summary>Shows the rows of <see cref="SelectedItems"/> selected in the data grid.</summary>
		private void ApplySelection()
		{
			_syncingSelection = true;
			try
			{
				var shown = _selectedItems.Where(item => _rows.Contains(item)).ToList();
				if (DataGrid.SelectionMode == DataGridSelectionMode.Single)
				{
					DataGrid.SelectedItem = shown.LastOrDefault();
				}
				else
				{
					DataGrid.SelectedItems.Clear();
					shown.ForEach(item => DataGrid.SelectedItems.Add(item));
				}

				SelectedItem = DataGrid.SelectedItem;
			}
			finally
			{
				_syncingSelection = false;
			}
		}

		private void DataGrid_CurrentCellChanged(object sender, EventArgs e)
		{
			if (_syncingCurrent)
			{
				return;
			}

			_syncingCurrent = true;
			try
			{
				CurrentItem = DataGrid.CurrentItem;
			}
			finally
			{
				_syncingCurrent = false;
			}
		}

		private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_syncingSelection || !ReferenceEquals(e.OriginalSource, DataGrid))
			{
				return;
			}

			_syncingSelection = true;
			try
			{
				foreach (var item in e.RemovedItems)
				{
					_selectedItems.Remove(item);
				}

				foreach (var item in e.AddedItems)
				{
					if (!_selectedItems.Contains(item))
					{
						_selectedItems.Add(item);
					}
				}

				SelectedItem = DataGrid.SelectedItem;
			}
			finally
			{
				_syncingSelection = false;
			}

			OnSelectionChanged();
		}

		private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_syncingSelection)
			{
				return;
			}

			ApplySelection();
			OnSelectionChanged();
		}

		/// <summary>Shows the source's change, on the control's thread.</summary>
		internal void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke(new Action(OnSourceChanged));
				return;
			}

			OnSourceChanged();
		}

		/// <summary>The WPF data grid of a data control: it leaves the Copy command to the data control and the elements around it.</summary>
		private sealed class RowGrid : DataGrid
		{
			/// <summary>Lets the Copy command route on instead of answering it.</summary>
			protected override void OnCanExecuteCopy(CanExecuteRoutedEventArgs args)
			{
				args.ContinueRouting = true;
			}
		}
	}
}
