using System.Windows;

using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.Preferences;


namespace QuabeNix.QuaneVik.Preferences
{
    /// <summary>
    /// Interaction logic for DeploymentPreferencesControl.xaml
    /// </summary>
    [PreferencesPanel( typeof( DeploymentSettingsViewModel ) )]
    sealed partial class DeploymentPreferencesControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentPreferencesControl" /> class.
        /// </summary>
        public DeploymentPreferencesControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The title of this panel; part of a many-to-one design.
        /// </summary>
        [UsedImplicitly]
        public string Title
        {
            // Fixed heading for this panel; the PreferencesPanel attribute ties the panel to
            // DeploymentSettingsViewModel.
            get { return "Deployments"; }
        }


        private void InventoryLink_Click( object sender, RoutedEventArgs e )
        {
            // Same redirect key as the link in InventoryRequired; change both together if the key
            // is renamed.
            Documentation.OpenRedirect( "productinfo-pdqinventory" );
        }

    }
}
