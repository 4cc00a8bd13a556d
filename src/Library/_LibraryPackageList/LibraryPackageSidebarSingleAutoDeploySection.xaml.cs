/*
 * Sidebar section for a single auto-deploy package. Clicking its hyperlink pops up that link's
 * context menu, anchored below autoDeployLink.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace QuabeNix.QuaneVik.Library
{
    public partial class LibraryPackageSidebarSingleAutoDeploySection
    {
        public LibraryPackageSidebarSingleAutoDeploySection()
        {
            InitializeComponent();
        }

        private void SetAutoDeploy_OnClick(object sender, RoutedEventArgs e)
        {
            // Clicks whose sender isn't a Hyperlink are ignored.
            if (!(sender is Hyperlink link))
            {
                return;
            }

            // The menu is enabled and positioned before IsOpen is set, so it opens in the right
            // place.
            link.ContextMenu.IsEnabled = true;
            link.ContextMenu.PlacementTarget = autoDeployLink;
            link.ContextMenu.Placement = PlacementMode.Bottom;
            link.ContextMenu.IsOpen = true;
        }
    }
}
