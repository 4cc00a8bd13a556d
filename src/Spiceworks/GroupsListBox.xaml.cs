/*
 * Shows the Spiceworks groups for the user to pick from. When the manual-override setting is on,
 * it reads them straight from the configured server; otherwise it uses a cache view model the
 * control creates itself. A failure while reading from the server is caught and put in the Error
 * property instead of being thrown. Selection changes in the inner list are re-raised as
 * SelectionChanged, and IsMultiselect switches the list between extended and single selection.
 */
#region

using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Integration;
using QuabeNix.Spiceworks;

#endregion

namespace QuabeNix.QuaneVik.Spiceworks {
	/// <summary>
	/// Interaction logic for GroupsListBox.xaml
	/// </summary>
	[PublicAPI]
	public sealed partial class GroupsListBox : AAUserControl {
		/// <summary>
		/// Defaults to true. OnPropertyChanged only runs when the value actually changes, so the
		/// default alone never sets List.SelectionMode; only setting the property to false, or back
		/// again, does.
		/// </summary>
		public static readonly DependencyProperty IsMultiselectProperty = DependencyProperty.Register("IsMultiselect",typeof(bool),typeof(GroupsListBox),new FrameworkPropertyMetadata(true));

		public bool IsMultiselect {
			get { return (bool)GetValue(IsMultiselectProperty); }
			set { SetValue(IsMultiselectProperty,value); }
		}

		[NotNull] public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register("Error",typeof(Error),typeof(GroupsListBox),new FrameworkPropertyMetadata(default(Error)));

		public Error Error {
			[DebuggerStepThrough] get { return (Error)GetValue(ErrorProperty); }
			[DebuggerStepThrough] set { SetValue(ErrorProperty,value); }
		}
		public GroupsListBox() {
			InitializeComponent();

			if(SpiceworksSettings.Current.ManualOverride)
				try {
					// The server groups are wrapped in view models and sorted by FriendlyName,
					// ascending. The sorted collection's view becomes the list's source.
					List.ItemsSource = SpiceworksSettings.Current.Server.GetAllGroups().Select(item => new SpiceworksGroupViewModel(item)).ToSortedCollectionViewSource("FriendlyName",System.ComponentModel.ListSortDirection.Ascending).View;
				}
				catch(Exception ex) {
					// The list then gets no ItemsSource, so it stays empty while Error holds the
					// exception.
					Error = Error.Create(ex);
				}
			else
				List.ItemsSource = _cache.Groups;

			// This runs in both branches and after the error path as well. An empty property name
			// sorts by the item objects themselves rather than by one of their properties.
			List.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("",System.ComponentModel.ListSortDirection.Ascending));
		}

		/// <summary>
		/// Evaluated lazily, so enumerating it later reflects the selection at that moment, not
		/// when the property was read.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SpiceworksGroupViewModel> SelectedGroups { get { return List.SelectedItems.Cast<SpiceworksGroupViewModel>(); } }

		/// <summary>
		/// Gets the selected spiceworks group.
		/// </summary>
		public SpiceworksGroupViewModel SelectedSpiceworksGroup { get { return List.SelectedItem as SpiceworksGroupViewModel; } }

		/// <summary>The cache the groups are read from, with its sync status.</summary>
		public SpiceworksCacheViewModel Cache { get { return _cache; } }

		private void List_SelectionChanged(object sender,SelectionChangedEventArgs e) { OnSelectionChanged(); }
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// Extended allows several items to be selected; Single allows one.
			if(e.Property == IsMultiselectProperty)
				List.SelectionMode = IsMultiselect ? SelectionMode.Extended : SelectionMode.Single;
		}
		public event EventHandler SelectionChanged;

		private void OnSelectionChanged(EventArgs e) {
			if(SelectionChanged != null)
				SelectionChanged(this,e);
		}
		private void OnSelectionChanged() {
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Field initializers run before the constructor body, so _cache already exists when the
		/// constructor reads _cache.Groups.
		/// </summary>
		private readonly SpiceworksCacheViewModel _cache = new SpiceworksCacheViewModel(new SpiceworksCache());
	}
}
