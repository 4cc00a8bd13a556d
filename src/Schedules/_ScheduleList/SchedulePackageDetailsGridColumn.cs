/*
 * Shows a schedule's package details as one grid column. On load it binds the column to the
 * schedule's package detail list through a converter that wraps the list in a PackageSet. That
 * object supplies the sorted name text, the path tooltip and the ordering used for sorting. It
 * raises change notifications when the list, a package name or the license changes. The filter
 * popup lists "(All)" plus every distinct package detail found across all schedules in the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using QuabeNix.Containers;
using QuabeNix.DevEx;
using QuabeNix.License;
using QuabeNix.QuaneVik.Library;
using QuabeNix.QuaneVik.Schedules;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Schedules
{
	internal class SchedulePackageDetailsGridColumn : TableGridColumn
	{
		public sealed class PackageSet : NotifyObject, IComparable<PackageSet>, IComparable
		{
			private readonly WatchListView<PackageDetailsViewModel> _packages;

			[NotNull]
			public static readonly ReadOnlyNotifyProperty<PackageSet, string> ToolTipProperty = new ReadOnlyNotifyProperty<PackageSet, string>("ToolTip");

			[NotNull]
			public static readonly ReadOnlyNotifyProperty<PackageSet, string> TextProperty = new ReadOnlyNotifyProperty<PackageSet, string>("Text");

			public PackageSet([NotNull] WatchListView<PackageDetailsViewModel> packages)
			{
				_packages = packages;
				// Items present now get a handler here; PackagesChanged adds and removes handlers
				// as the list changes later.
				_packages.ForEach(item => item.PropertyChanged.Subscribe(PackagePropertyChanged));
				_packages.Changed.Subscribe(PackagesChanged);

				ProductLicense.Current.LicenseChanged.Subscribe(OnLicenseChanged);
			}

			private IEnumerable<PackageDetailsViewModel> ActiveSchedulePackageDetails
			{
				get
				{
					IEnumerable<PackageDetailsViewModel> packages = _packages;
					// Outside enterprise mode, auto-deploy details are left out of both Text and
					// ToolTip.
					if (ProductLicense.Current.IsNotEnterpriseMode)
						packages = packages.Where(item => !(item is AutoDeploySchedulePackageDetailsViewModel));
					return packages;
				}
			}

			public string Text
			{
				get
				{
					// Names are sorted by their upper-case form and joined with ", ", so "beta"
					// and "Alpha" give "Alpha, beta".
					return (from item in ActiveSchedulePackageDetails.OrderBy(item => item.Name.ToUpper()) select item.Name).ToStringList(", ");
				}
			}

			[CanBeNull]
			public string ToolTip
			{
				get
				{
					// This checks the unfiltered list. If it holds only auto-deploy items outside
					// enterprise mode, the result is an empty string rather than null.
					if (_packages.Count == 0)
						return null;

					return (from item in ActiveSchedulePackageDetails.OrderBy(item => item.Path.ToUpper()) select item.Path).JoinLines();
				}
			}
			
			public int CompareTo([CanBeNull] object obj)
			{
				return CompareTo(obj as PackageSet);
			}

			public int CompareTo([CanBeNull] PackageSet other)
			{
				// A null or non-PackageSet argument compares as equal (0). Otherwise the joined
				// Text is compared in the current culture, ignoring case.
				return other == null ? 0 : string.Compare(Text, other.Text, StringComparison.CurrentCultureIgnoreCase);
			}


			public override bool Equals(object obj)
			{
				// Returns true when obj is one of the contained package details. It does not
				// compare two sets.
				return ((IEnumerable<object>) _packages).Contains(obj);
			}

			public override int GetHashCode()
			{
				// Every instance has the same hash, so hash-based lookups always fall through to
				// Equals.
				return 0;
			}

			private void OnLicenseChanged()
			{
				NotifyPropertyChanged(ToolTipProperty);
				NotifyPropertyChanged(TextProperty);
			}

			private void PackagePropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				// Only a Name change refreshes all properties, because Text, ToolTip and ordering
				// depend on the names.
				if (e.HasProperty(PackageDetailsViewModel.NameProperty.Name))
					NotifyAllPropertiesChanged();
			}

			private void PackagesChanged(object sender, WatchListChangeEventArgs<PackageDetailsViewModel> e)
			{
				// Moves the name-change handler from a removed item to an added one before
				// refreshing.
				if (e.HasOldItem)
					e.OldItem.PropertyChanged.Unsubscribe(PackagePropertyChanged);
				if (e.HasNewItem)
					e.NewItem.PropertyChanged.Subscribe(PackagePropertyChanged);
				NotifyAllPropertiesChanged();
			}

			public override string ToString()
			{
				return Text;
			}
		}

		/// <summary>
		/// A one-way singleton converter that returns a new PackageSet for each WatchListView and
		/// null for any other value.
		/// </summary>
		private sealed class PackageSetConverter : IValueConverter
		{
			[NotNull]
			private static readonly PackageSetConverter _current = new PackageSetConverter();

			private PackageSetConverter() { }

			[NotNull]
			public static PackageSetConverter Current { get { return _current; } }

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				var packages = value as WatchListView<PackageDetailsViewModel>;
				if (packages != null)
					return new PackageSet(packages);
				return null;
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}

		public SchedulePackageDetailsGridColumn()
		{
			// The binding and cell template are assigned in This_Loaded rather than here.
			Loaded += This_Loaded;

			UpgradeColumnName = "PackageDetailsColumn";
			Header = "Packages";
			Name = "PackagesColumn";
			Width = 200;
		}

		protected internal override void OnCustomColumnDisplayText(CustomColumnDisplayTextEventArgs e)
		{
			// Applies only when the value is a sequence of PackageViewModel; other values keep the
			// grid's default text.
			var packageDetails = e.Value as IEnumerable<PackageViewModel>;
			if (packageDetails != null)
				e.DisplayText = (from item in packageDetails.OrderBy(item => item.Name.ToUpper()) select item.Name).JoinWith(", ");
		}

		private void This_Loaded(object sender, RoutedEventArgs e)
		{
			// The cells hold PackageSet objects, which are comparable by their Text when the
			// column is sorted.
			Binding = new Binding(ScheduleViewModel.PackageDetailsProperty.Name) { Converter = PackageSetConverter.Current };
			CellTemplate = ScheduleListResources.SchedulePackageDetailsGridColumnCellTemplate;
			AllowSorting = DefaultBoolean.True;
		}

		protected internal override void ShowFilterPopup(FilterPopupEventArgs e)
		{
			var filters = new List<FilterItem> {
				new FilterItem(this)
			};

			// Every grid item is cast to ScheduleViewModel and the package detail lists are
			// flattened. Distinct then removes repeats by the details' own equality, and the
			// result is ordered by path in the current culture, ignoring case.
			filters.AddRange(from item in ((IEnumerable) View.Grid.ItemsSource).Cast<ScheduleViewModel>().Select(item => item.PackageDetails).SelectMany(item => item).Distinct().OrderBy(item => item.Path, StringComparer.CurrentCultureIgnoreCase)
			                 select new FilterItem(this, item));

			e.ComboBoxEdit.ItemsSource = filters;
			// Marks the popup as handled once this column has supplied its items.
			e.Handled = true;
		}

		/// <summary>
		/// The "(All)" entry carries an empty CustomComboBoxItem; each package entry filters rows
		/// whose column field equals that package detail object.
		/// </summary>
		private sealed class FilterItem : CustomComboBoxItem
		{
			public FilterItem([NotNull] TableGridColumn column, PackageDetailsViewModel package = null)
			{
				if (package == null)
				{
					DisplayValue = "(All)";
					EditValue = new CustomComboBoxItem();
				}
				else
				{
					DisplayValue = package.Path;
					EditValue = new BinaryOperator(column.FieldName, package);
				}
			}
		}
	}
}
