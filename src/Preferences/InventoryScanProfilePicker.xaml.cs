/*
 * A picker for choosing an inventory scan profile, with a placeholder entry at the top that stands
 * for having no profile (null). The constructor subscribes to change notifications on the shared
 * profile collection and fills the list once; loading the control starts a refresh of that
 * collection, and each change rebuilds the list on the UI thread. During a rebuild the selection
 * binding is removed and then restored. The converter maps null to the placeholder text and the
 * placeholder back to null, so SelectedScanProfile is never the placeholder string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using QuabeNix;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Integration.ZALVOTOInventory;
using DevExpress.Data;
using DevExpress.Xpf.Editors;

// ReSharper disable PossibleNullReferenceException

namespace QuabeNix.QuaneVik.Preferences
{
	public partial class InventoryScanProfilePicker : AAUserControl
	{
		internal const string DefaultProfileText = @"(default scan profile)";

		[NotNull]
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(InventoryScanProfilePicker), new FrameworkPropertyMetadata(false));
	 
		/// <summary>
		/// Binds two-way by default, so a selection made in the combo box flows back to whatever is
		/// bound to this property.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty SelectedScanProfileProperty = DependencyProperty.Register("SelectedScanProfile", typeof(InventoryScanProfileViewModel), typeof(InventoryScanProfilePicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public InventoryScanProfilePicker()
		{
			InitializeComponent();

			// The subscription is made before the first fill, so a change that arrives after
			// construction still triggers a rebuild.
			InventoryScanProfileViewModel.All.Changed.Subscribe(ProfilesChanged);
			RefreshItems();
		}

		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		public InventoryScanProfileViewModel SelectedScanProfile
		{
			get { return (InventoryScanProfileViewModel) GetValue(SelectedScanProfileProperty); }
			set { SetValue(SelectedScanProfileProperty, value); }
		}

		private void InventoryScanProfilePicker_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Asks the shared profile collection to start refreshing; the list is updated later
			// through ProfilesChanged.
			InventoryScanProfileViewModel.StartRefresh();
		}

		private void ProfilesChanged(object sender, WatchCollectionChangeEventArgs<InventoryScanProfileViewModel> e)
		{
			RefreshItems();
		}

		private void RefreshItems()
		{
			// Change notifications may arrive on another thread, so the call is marshalled to the
			// dispatcher and the method runs again there.
			if (!Dispatcher.CheckAccess()) {
				Dispatcher.SafeInvoke(RefreshItems);
				return;
			}

			// The binding is detached so that clearing and refilling the items happens without it;
			// reattaching it at the end selects the current profile again.
			BindingOperations.ClearBinding(ProfilesBox, ComboBoxEdit.SelectedItemProperty);

			ListItemCollection items = ProfilesBox.Items;
			// Sorted by lowercased name, so "alpha" comes before "Beta"; the placeholder is always
			// at index 0, ahead of all profiles.
			List<InventoryScanProfileViewModel> profiles = InventoryScanProfileViewModel.All.OrderBy(item => item.Name.ToLower()).ToList();
			items.Clear();
			items.Add(DefaultProfileText);
			items.AddRange(profiles.Cast<object>().ToArray());

			ProfilesBox.SetBinding(LookUpEditBase.SelectedItemProperty, new Binding("SelectedScanProfile") { Source = this, Converter = new InventoryScanProfilePickerConverter() });
		}
	}

	class InventoryScanProfilePickerConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null becomes the placeholder text so the combo box has a matching item to show.
			return value ?? InventoryScanProfilePicker.DefaultProfileText;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any string, which can only be the placeholder, becomes null; profile objects pass
			// through unchanged.
			return value is string ? null : value;
		}
	}
}
