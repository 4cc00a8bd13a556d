/*
 * Code-behind for the trial-limit sidebar. Clicking its hyperlink opens the documentation redirect
 * keyed "package-library-trial-limit".
 */
using System.Windows;
using QuabeNix.Application;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for LibraryPackageSidebarTrialLimit.xaml
    /// </summary>
    public partial class LibraryPackageSidebarTrialLimit
    {
        public LibraryPackageSidebarTrialLimit()
        {
            InitializeComponent();
        }

        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            Documentation.OpenRedirect("package-library-trial-limit");
        }
    }
}
