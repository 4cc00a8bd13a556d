/*
 * Preferences panel registered for the Spiceworks settings view model; its constructor only loads
 * the XAML layout.
 */
namespace QuabeNix.QuaneVik.Preferences
{
	using Controls;
	using QuaneVik;
	using QuabeNix.Preferences;

	[PreferencesPanel(typeof(SpiceworksSettingsViewModel))]
	sealed partial class SpiceworksPreferencesControl : AAUserControl
	{
		public SpiceworksPreferencesControl()
		{
			this.InitializeComponent();
		}
	}
}
