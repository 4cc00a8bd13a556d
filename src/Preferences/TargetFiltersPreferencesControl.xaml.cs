using QuabeNix.Controls;
using QuabeNix.Preferences;


namespace QuabeNix.QuaneVik.Preferences
{
    /// <summary>
    /// Interaction logic for TargetFiltersPreferencesControl.xaml
    /// </summary>
    [PreferencesPanel( typeof( TargetFiltersSettingsViewModel ) )]
    sealed partial class TargetFiltersPreferencesControl : AAUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TargetFiltersPreferencesControl" /> class.
        /// </summary>
        public TargetFiltersPreferencesControl()
        {
            // The PreferencesPanel attribute ties this panel to TargetFiltersSettingsViewModel;
            // the constructor only loads the XAML.
            InitializeComponent();
        }
    }
}
