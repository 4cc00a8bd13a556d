using System.Windows;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for PackageLibraryTrialLimitControl.xaml
    /// </summary>
    public partial class PackageLibraryTrialLimitControl : AAUserControl
    {
        public PackageLibraryTrialLimitControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the documentation redirect for this key; changing the string changes which page
        /// opens.
        /// </summary>
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            Documentation.OpenRedirect("package-library-trial-limit");
        }
    }
}
