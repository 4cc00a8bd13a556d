/*
 * Preferences panel registered for the proxy settings view model; its constructor only loads the
 * layout defined in XAML.
 */
namespace QuabeNix.QuaneVik.Preferences
{
	using Controls;
	using Net;
    using QuaneVik;
    using QuabeNix.Preferences;

	[PreferencesPanel(typeof(ProxySettingsViewModel))]
	sealed partial class ProxyPreferencesControl : AAUserControl
	{
		public ProxyPreferencesControl()
		{
			this.InitializeComponent();
		}
	}
}
