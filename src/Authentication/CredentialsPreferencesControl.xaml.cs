/*
 * Code-behind for a preferences panel tied to CredentialsSettingsViewModel by its attribute; the
 * constructor only loads the markup-defined content.
 */
using QuabeNix.Authentication;
using QuabeNix.Preferences;
using QuabeNix.Remote;
using QuabeNix;

namespace QuabeNix.QuaneVik.Authentication
{
    [PreferencesPanel(typeof(CredentialsSettingsViewModel))]
    internal sealed partial class CredentialsPreferencesControl
    {
        public CredentialsPreferencesControl()
        {
            InitializeComponent();
        }

    }
}
