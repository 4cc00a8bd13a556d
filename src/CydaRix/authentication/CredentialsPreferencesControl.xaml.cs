using QuabeNix.Authentication;
using QuabeNix.Preferences;
using QuabeNix.Remote;
using QuabeNix;
using QuabeNix.Extensions.Authentication;
using QuabeNix.Wpf;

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
