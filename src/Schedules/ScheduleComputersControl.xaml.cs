/*
 * Filters the computer grid by package through the CurrentPackageFilter dependency property. It
 * also keeps a sorted list of package choices, headed by an "(All)" entry, matched to the packages
 * the schedule's computers use. Setting the property pushes an equality filter on the package
 * column into the grid, and filter edits made in the grid are read back into the property.
 * _packageFilterFrozen is raised while either side is updated from the other, so the two updates
 * do not feed each other. Computer-collection subscriptions start on Loaded, stop on Unloaded, and
 * pause during a bulk change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Containers;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Schedules {
	internal sealed partial class ScheduleComputersControl {
		/// <summary>
		/// Combo item for one package. A null value is the "(All)" choice.
		/// </summary>
		internal class PackageFilterItem : CustomComboBoxItem, IComparable<PackageFilterItem> {
			public PackageFilterItem(PackageDetailsViewModel? package) {
				EditValue = package;
				if (package == null) {
					DisplayValue = "(All)";
					return;
				}

				DisplayValue = package.Path;
			}

			public PackageDetailsViewModel? Details {
				get { return (PackageDetailsViewModel?)EditValue; }
			}

			/// <summary>
			/// The null "(All)" item sorts before every package, and packages sort by path text,
			/// case-insensitive in the current culture. Values equal by == return 0 without
			/// comparing text.
			/// </summary>
			public int CompareTo(PackageFilterItem other) {
				if (EditValue == other.EditValue) {
					return 0;
				}

				if (EditValue == null) {
					return -1;
				}

				if (other.EditValue == null) {
					return 1;
				}

				return string.Compare(DisplayValue.AsString(), other.DisplayValue.AsString(), StringComparison.CurrentCultureIgnoreCase);
			}
		}

		[NotNull]
		public static readonly DependencyProperty CurrentPackageFilterProperty =
			DependencyProperty.Register("CurrentPackageFilter",
			                            typeof(PackageDetailsViewModel),
			                            typeof(ScheduleComputersControl),
			                            new FrameworkPropertyMetadata(null, CurrentPackageFilterChanged));

		private readonly WatchList<PackageFilterItem> _packageFilters = new WatchList<PackageFilterItem>();
		private readonly SelectedScheduleComputersCollection _selectedComputers = new SelectedScheduleComputersCollection();

		/// <summary>
		/// Set while the property is synced from the grid or from the choice list, so
		/// CurrentPackageFilterChanged leaves the grid's criteria alone.
		/// </summary>
		private bool _packageFilterFrozen;

		public ScheduleComputersControl() {
			InitializeComponent();
		}

		public SelectedScheduleComputersCollection SelectedComputers {
			get { return _selectedComputers; }
		}

		public PackageDetailsViewModel? CurrentPackageFilter {
			get { return (PackageDetailsViewModel?)GetValue(CurrentPackageFilterProperty); }
			set { SetValue(CurrentPackageFilterProperty, value); }
		}

		public IEnumerable<PackageFilterItem> PackageFilters {
			get { return _packageFilters; }
		}

		private ScheduleViewModel Schedule {
			get { return (ScheduleViewModel)DataContext; }
		}

		private void ComputersChanged(object? sender, WatchCollectionChangeEventArgs<ScheduleComputerViewModel> e) {
			UpdateFilterBox();
		}

		private static void CurrentPackageFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			((ScheduleComputersControl)d).CurrentPackageFilterChanged();
		}

		private void CurrentPackageFilterChanged() {
			if (!_packageFilterFrozen) {
				List.FilterCriteria = CurrentPackageFilter == null ? null : new DevExpress.Data.Filtering.BinaryOperator(PackageColumn.FieldName, CurrentPackageFilter);
			}
		}

		/// <summary>
		/// Expects the package column's filter to be a binary operator whose right operand holds
		/// the package value, the shape CurrentPackageFilterChanged builds.
		/// </summary>
		private void List_FilterChanged(object sender, RoutedEventArgs e) {
			_packageFilterFrozen = true;

			try {
				if (PackageColumn.IsFiltered) {
					var filter = (DevExpress.Data.Filtering.BinaryOperator)List.GetColumnFilterCriteria(PackageColumn)!;
					var details = (PackageDetailsViewModel?)((DevExpress.Data.Filtering.OperandValue)filter.RightOperand).Value;

					CurrentPackageFilter = details;
				}
				else {
					CurrentPackageFilter = null;
				}
			}
			finally {
				_packageFilterFrozen = false;
			}
		}

		private void This_Loaded(object sender, RoutedEventArgs e) {
			UpdateFilterBox();

			Schedule.Computers.Changed.Published += ComputersChanged;
			Schedule.Computers.BulkChange.Published += ComputersBulkChanged;

			// Detaching after the first run keeps repeated Loaded events from subscribing twice.
			// This_Unloaded re-arms it.
			Loaded -= This_Loaded;
		}

		private void This_Unloaded(object sender, RoutedEventArgs e) {
			Schedule.Computers.Changed.Published -= ComputersChanged;
			Schedule.Computers.BulkChange.Published -= ComputersBulkChanged;

			Loaded += This_Loaded;
		}

		private void ComputersBulkChanged(object? sender, BulkChangeEventArgs e) {
			// Per-item notifications are ignored for the length of a bulk change. The end of the
			// change resubscribes and rebuilds the list once.
			if (e.IsStarting) {
				Schedule.Computers.Changed.Published -= ComputersChanged;

				return;
			}

			Schedule.Computers.Changed.Published += ComputersChanged;

			UpdateFilterBox();
		}

		private void UpdateFilterBox() {
			_packageFilterFrozen = true;

			try {
				var oldFilter = CurrentPackageFilter;

				var allDetails = Schedule.Computers.Select(item => item.PackageDetails).Distinct().ToHashSet();

				if (_packageFilters.IsEmpty()) {
					_packageFilters.Add(new PackageFilterItem(null));
				}

				// The "(All)" item is kept because its Details is null.
				_packageFilters.RemoveWhere(item => item.Details != null && !allDetails.Contains(item.Details));

				// With choices (All), A, B and computers using B and C, A is removed above and C
				// is added here, and sorting then gives (All), B, C.
				var newFilters = allDetails.Except(_packageFilters.Select(item => item.Details).Where(item => item != null));

				newFilters.ForEach(item => _packageFilters.Add(new PackageFilterItem(item)));
				_packageFilters.Sort();

				// A previous filter whose package is still in use is assigned back. The raised
				// flag keeps this from touching the grid's criteria.
				if (oldFilter != null && allDetails.Contains(oldFilter)) {
					CurrentPackageFilter = oldFilter;
				}
			}
			finally {
				_packageFilterFrozen = false;
			}
		}
	}
}
