/*
 * Declares the variables settings view model as the one this panel edits, through the
 * PreferencesPanel attribute; the constructor only builds the XAML layout.
 */
namespace QuabeNix.QuaneVik.Preferences
{
	using Controls;
	using QuabeNix.Preferences;

	/// <summary>
	/// Interaction logic for VariablesPreferencesControl.xaml
	/// </summary>
	[PreferencesPanel(typeof(VariablesSettingsViewModel))]
	public partial class VariablesPreferencesControl : AAUserControl
	{
		public VariablesPreferencesControl()
		{
			this.InitializeComponent();
		}
	}
}
