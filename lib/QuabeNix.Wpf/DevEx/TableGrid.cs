using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Output;

namespace QuabeNix.DevEx
{
	/// <summary>
	/// The program's grid: rows shown with a <see cref="TableGridView"/>, whose selection a <see cref="SelectedObjects"/> collection follows,
	/// sorted as the user left it (kept in the settings of the control holding it), filtered by the text of its <see cref="FilterBox"/>,
	/// copied through <see cref="CopyToDataObject"/>, and printed and exported (Export command, see <see cref="OutputManager"/>) as a table.
	/// </summary>
	public class TableGrid : GridControl
	{
		/// <summary>Identifies <see cref="SelectedObjects"/>.</summary>
		[NotNull]
		public static readonly DependencyProperty SelectedObjectsProperty = DependencyProperty.Register(
			"SelectedObjects", typeof(IEnumerable), typeof(TableGrid), new FrameworkPropertyMetadata(null, (d, e) => ((TableGrid)d).FollowSelection()));

		/// <summary>Identifies <see cref="FilterBox"/>.</summary>
		[NotNull]
		public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(
			"FilterBox", typeof(FilterBox), typeof(TableGrid), new FrameworkPropertyMetadata(null, OnFilterBoxChanged));

		static TableGrid()
		{
			CommandManager.RegisterClassCommandBinding(typeof(TableGrid), new CommandBinding(ApplicationCommands.Copy, Copy_Executed, Copy_CanExecute));
			CommandManager.RegisterClassCommandBinding(typeof(TableGrid), new CommandBinding(AACommands.Export, Export_Executed, Export_CanExecute));
		}

		/// <summary>Creates the grid with a <see cref="TableGridView"/>; several rows may be selected.</summary>
		public TableGrid()
		{
			View = new TableGridView();
			SelectionMode = MultiSelectMode.Row;
			SelectionChanged += (sender, e) => FollowSelection();
			Loaded += (sender, e) => ReadSorting();
			Unloaded += (sender, e) => WriteSorting();
			CustomColumnSort += (sender, e) => (e.Column as TableGridColumn)?.OnCustomColumnSort(e);
		}

		/// <summary>The view of the grid.</summary>
		public new TableGridView View
		{
			get => (TableGridView)base.View;
			set => base.View = value;
		}

		/// <summary>A collection (a <see cref="TableGridSelectedObjects{T}"/>) kept holding the selected rows of its type (null: none).</summary>
		[CanBeNull]
		public IEnumerable SelectedObjects
		{
			get => (IEnumerable)GetValue(SelectedObjectsProperty);
			set => SetValue(SelectedObjectsProperty, value);
		}

		/// <summary>The search box whose text filters the rows (null: none).</summary>
		[CanBeNull]
		public FilterBox FilterBox
		{
			get => (FilterBox)GetValue(FilterBoxProperty);
			set => SetValue(FilterBoxProperty, value);
		}

		/// <summary>The row handles of the rows shown, in order.</summary>
		[NotNull]
		public IEnumerable<int> AllRowHandles => Enumerable.Range(0, VisibleRowCount);

		/// <summary>The rows shown, in order (the row at a row handle is the one at that index).</summary>
		[NotNull]
		public IEnumerable<object> AllRows => GetVisibleRows();

		/// <summary>The columns whose sorting is kept in the settings.</summary>
		[NotNull]
		IEnumerable<TableGridColumn> NamedColumns => Columns.OfType<TableGridColumn>().Where(column => column.Name.IsNotEmpty());

		/// <summary>The title the grid prints and exports under: the title set on its view, else on itself.</summary>
		[NotNull]
		internal string PrintTitle => OutputManager.GetTitle(View) ?? OutputManager.GetTitle(this) ?? "Untitled";

		/// <summary>Raised by the Copy command to put the selected rows on the data object that then goes to the clipboard.</summary>
		public event EventHandler<CopyToDataObjectArgs> CopyToDataObject;

		/// <summary>The rows shown (those the filter keeps), in order.</summary>
		[NotNull]
		public IEnumerable<object> GetVisibleRows()
		{
			return AllRowHandles.Select(GetRow);
		}

		/// <summary>Adds the rows to the selection (those shown; others, as rows of another list, are left out).</summary>
		public void AddSelectRows([NotNull] params object[] rows)
		{
			rows.Where(row => !SelectedItems.Contains(row) && GetRowHandleByRowObject(row) >= 0).ToList().ForEach(row => SelectedItems.Add(row));
		}

		/// <summary>Selects the rows alone and focuses the first.</summary>
		public void SelectRows([NotNull] IEnumerable rows)
		{
			var selected = rows.Cast<object>().ToList();
			SelectedItems = selected;
			CurrentItem = selected.FirstOrDefault();
		}

		/// <summary>Selects the first row shown alone and focuses it.</summary>
		public void SelectTopRow()
		{
			if (VisibleRowCount > 0)
			{
				View.SelectOneRow(GetRow(0));
			}
		}

		/// <summary>The rows shown as a table titled <see cref="PrintTitle"/>.</summary>
		[NotNull]
		internal IPrintSource CreatePrintSource()
		{
			return new TableGridPrintSource(this);
		}

		static void OnFilterBoxChanged([NotNull] DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var grid = (TableGrid)d;
			if (e.OldValue is FilterBox oldBox)
			{
				oldBox.TextChanged -= grid.FilterBox_TextChanged;
			}
			if (e.NewValue is FilterBox newBox)
			{
				newBox.TextChanged += grid.FilterBox_TextChanged;
			}
			grid.View.SearchString = grid.FilterBox?.Text;
		}

		static void Copy_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			var grid = (TableGrid)sender;
			e.CanExecute = grid.CopyToDataObject != null && grid.SelectedItems.Count > 0;
		}

		static void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				var grid = (TableGrid)sender;
				var dataObject = new DataObject();
				grid.CopyToDataObject?.Invoke(grid, new CopyToDataObjectArgs(dataObject));
				Clipboard.SetDataObject(dataObject, true);
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}

		static void Export_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
		{
			var grid = (TableGrid)sender;
			e.CanExecute = OutputManager.GetIsExportable(grid.View) && grid.VisibleRowCount > 0;
		}

		static void Export_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				var grid = (TableGrid)sender;
				OutputManager.Export(grid, grid.CreatePrintSource());
			}
			catch (Exception exception)
			{
				Prompt.Warning(exception);
			}
		}

		void FilterBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			View.SearchString = FilterBox?.Text;
		}

		/// <summary>The settings of the control holding the grid, where the sorting of its named columns is kept; null when none holds it.</summary>
		[CanBeNull]
		UISettings OpenSettings()
		{
			return this.GetAncestor<AAUserControl>()?.Settings();
		}

		[NotNull]
		string SortingName([NotNull] string columnName)
		{
			return Name.IfEmpty(GetType().Name) + " " + columnName + " Sort";
		}

		void ReadSorting()
		{
			using (var settings = OpenSettings())
			{
				if (settings == null)
				{
					return;
				}
				foreach (var column in NamedColumns)
				{
					var sorting = settings.ReadString(SortingName(column.Name), null)
						?? (column.UpgradeColumnName.IsNotEmpty() ? settings.ReadString(SortingName(column.UpgradeColumnName), null) : null);
					var parts = sorting.AsString().Split(',');
					if (parts.Length == 2 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var sortIndex))
					{
						column.SortIndex = sortIndex;
						column.SortOrder = parts[0].AsEnum<ColumnSortOrder>();
					}
				}
			}
		}

		void WriteSorting()
		{
			using (var settings = OpenSettings())
			{
				if (settings == null)
				{
					return;
				}
				foreach (var column in NamedColumns)
				{
					settings.WriteString(SortingName(column.Name), column.SortOrder + "," + column.SortIndex.ToString(CultureInfo.InvariantCulture));
				}
			}
		}

		void FollowSelection()
		{
			((ISelectedObjects)SelectedObjects)?.Reset(SelectedItems);
		}
	}
}
