using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Output;

namespace QuabeNix.General
{
	/// <summary>
	/// A control that prints the rows of its printable grids (<see cref="PrintableChildren"/>), unless it gives print sources of its own,
	/// and has the printable controls among them as child providers. The changes its <see cref="BindingOptions"/> name make it tell
	/// that what it can print may have changed, so that the Print command is checked again.
	/// </summary>
	public class PrintableControl : AAUserControl, IReportSourceProvider
	{
		/// <summary>No print source.</summary>
		[NotNull]
		public static readonly IEnumerable<IPrintSource> EmptyPrintSources = new IPrintSource[0];

		/// <summary>The title of what the control prints.</summary>
		public string PrintTitle { get; set; }

		[NotNull]
		readonly List<TableGrid> _followedGrids = new List<TableGrid>();

		[NotNull]
		readonly PropertyChangedEventHandler _dataContextPropertyChanged;

		int _loadedCount;

		/// <summary>Which changes make a printable control tell that what it can print may have changed.</summary>
		[Flags]
		protected enum BindingFlags
		{
			/// <summary>No change.</summary>
			None = 0,

			/// <summary>The control's data context is replaced.</summary>
			DataContext = 1,

			/// <summary>A property of the control's data context changes.</summary>
			Properties = 2,

			/// <summary>The selected rows of a printable grid change.</summary>
			SelectedItems = 4,

			/// <summary>The rows' source of a printable grid is replaced.</summary>
			ImmediateSource = 8,

			/// <summary>The filter of the rows a printable grid shows changes.</summary>
			RefreshVisibleMembersOnChange = 16,

			/// <summary>The control tells of its changes itself: none of the changes above is followed.</summary>
			Escape = 32
		}

		/// <summary>Creates the control.</summary>
		public PrintableControl()
		{
			_dataContextPropertyChanged = (sender, e) => PrintSourcesChanged();
			DataContextChanged += This_DataContextChanged;
			Loaded += (sender, e) =>
			{
				_loadedCount++;
				FollowGrids();
			};
			Unloaded += (sender, e) =>
			{
				_loadedCount = 0;
				UnfollowGrids();
			};
		}

		/// <summary>Whether the control had already been loaded, and not unloaded since, when its Loaded event is raised again.</summary>
		public bool IsAlreadyLoaded => _loadedCount > 1;

		/// <summary>Whether there is something to print: by default, whether a printable grid shows rows.</summary>
		public virtual bool CanPrint => PrintableGrids.Any(grid => grid.VisibleRowCount > 0);

		/// <summary>What the control prints: by default, the rows of each printable grid.</summary>
		public virtual IEnumerable<IPrintSource> PrintSources => PrintableGrids.Select(grid => grid.CreatePrintSource()).ToList();

		IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders => PrintableChildren.OfType<IReportSourceProvider>();

		/// <summary>The changes that make the control tell that what it can print may have changed.</summary>
		protected virtual BindingFlags BindingOptions => BindingFlags.DataContext | BindingFlags.SelectedItems;

		/// <summary>The grids (<see cref="TableGrid"/> or <see cref="TableGridView"/>) and printable controls within the control.</summary>
		[NotNull]
		protected virtual IEnumerable<DependencyObject> PrintableChildren => Enumerable.Empty<DependencyObject>();

		[NotNull]
		IEnumerable<TableGrid> PrintableGrids => PrintableChildren.Select(child => child as TableGrid ?? (child as TableGridView)?.Grid).Where(grid => grid != null);

		static void PrintSourcesChanged()
		{
			CommandManager.InvalidateRequerySuggested();
		}

		bool Follows(BindingFlags change)
		{
			return (BindingOptions & BindingFlags.Escape) == 0 && (BindingOptions & change) != 0;
		}

		void This_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is INotifyPropertyChanged oldValue)
			{
				oldValue.PropertyChanged -= _dataContextPropertyChanged;
			}
			if (e.NewValue is INotifyPropertyChanged newValue && Follows(BindingFlags.Properties))
			{
				newValue.PropertyChanged += _dataContextPropertyChanged;
			}
			if (Follows(BindingFlags.DataContext))
			{
				PrintSourcesChanged();
			}
		}

		void FollowGrids()
		{
			UnfollowGrids();
			foreach (var grid in PrintableGrids)
			{
				if (Follows(BindingFlags.SelectedItems))
				{
					grid.SelectionChanged += Grid_Changed;
				}
				if (Follows(BindingFlags.ImmediateSource))
				{
					grid.ItemsSourceChanged += Grid_Changed;
				}
				if (Follows(BindingFlags.RefreshVisibleMembersOnChange))
				{
					grid.FilterChanged += Grid_Changed;
				}
				_followedGrids.Add(grid);
			}
		}

		void UnfollowGrids()
		{
			foreach (var grid in _followedGrids)
			{
				grid.SelectionChanged -= Grid_Changed;
				grid.ItemsSourceChanged -= Grid_Changed;
				grid.FilterChanged -= Grid_Changed;
			}
			_followedGrids.Clear();
		}

		void Grid_Changed(object sender, EventArgs e)
		{
			PrintSourcesChanged();
		}
	}
}
