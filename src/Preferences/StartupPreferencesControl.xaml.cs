/*
 * Preferences panel registered for the startup settings view model; its constructor only loads its
 * XAML layout.
 */
namespace QuabeNix.QuaneVik.Preferences
{
	using Controls;
	using QuabeNix.Preferences;

	[PreferencesPanel(typeof(StartupSettingsViewModel))]
	sealed partial class StartupPreferencesControl : AAUserControl
	{
		public StartupPreferencesControl()
		{
			this.InitializeComponent();
		}
	}
}
