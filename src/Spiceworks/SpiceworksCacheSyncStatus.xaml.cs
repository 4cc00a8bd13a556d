/*
 * Code-behind for a Spiceworks cache sync status control. It declares a routed command for syncing
 * the selected group and two Boolean dependency properties, both false by default, that the XAML
 * can bind to. Its hyperlink handler opens the Spiceworks settings panel of the preferences
 * window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Controls;
using QuabeNix.Preferences;
using QuabeNix.Spiceworks;

namespace QuabeNix.QuaneVik.Spiceworks
{
	public partial class SpiceworksCacheSyncStatus
	{
		[NotNull]
		public static readonly RoutedUICommand SyncSelectedGroup = GeneralCommands.NewCommand(typeof(SpiceworksCacheSyncStatus), "SyncSelectedGroup");

		[NotNull]
		public static readonly DependencyProperty ShowLongDateProperty = DependencyProperty.Register(
		  "ShowLongDate",
		  typeof(Boolean),
		  typeof(SpiceworksCacheSyncStatus),
		  new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Like ShowLongDate, this is registered with a default of false and no change callback,
		/// and the CLR property below only wraps GetValue and SetValue.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty ShowSyncGroupButtonProperty = DependencyProperty.Register(
		  "ShowSyncGroupButton",
		  typeof(Boolean),
		  typeof(SpiceworksCacheSyncStatus),
		  new FrameworkPropertyMetadata(false));

		public SpiceworksCacheSyncStatus()
		{
			InitializeComponent();
		}

		public bool ShowLongDate
		{
			get { return (Boolean)GetValue(ShowLongDateProperty); }
			set { SetValue(ShowLongDateProperty, value); }
		}

		public bool ShowSyncGroupButton
		{
			get { return (Boolean)GetValue(ShowSyncGroupButtonProperty); }
			set { SetValue(ShowSyncGroupButtonProperty, value); }
		}

		void Hyperlink_OnClick(object sender, RoutedEventArgs e)
		{
			// The preferences panel is chosen by the view model type, here
			// SpiceworksSettingsViewModel, and null is passed for the second argument.
			PreferencesWindow.ShowPanel(typeof(Preferences.SpiceworksSettingsViewModel), null);
		}
	}
}
