/*
 * Preferences panel tagged for DatabaseSettingsViewModel; its constructor only loads the XAML
 * content.
 */
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Preferences
{
	[PreferencesPanel(typeof(DatabaseSettingsViewModel))]
	public partial class DatabasePreferencesControl
	{
		public DatabasePreferencesControl()
		{
			InitializeComponent();
		}
	}
}
