using System.Windows.Markup;
using QuabeNix.Controls;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for PackageLibraryPreferencesControl.xaml
    /// </summary>
    [PreferencesPanel(typeof(PackageLibrarySettingsViewModel))]
    public partial class PackageLibraryPreferencesControl : AAUserControl
    {
        /// <summary>
        /// The attribute pairs this panel with PackageLibrarySettingsViewModel; the body only loads
        /// the XAML.
        /// </summary>
        public PackageLibraryPreferencesControl()
        {
            InitializeComponent();
        }
    }
}
