/*
 * Dialog telling the user the inventory integration is not installed. Its hyperlink opens a
 * documentation redirect page.
 */
using System.Windows;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
    internal sealed partial class NotInstalledWindow
    {
        public NotInstalledWindow()
        {
            InitializeComponent();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Application.Documentation.OpenRedirect("get-pdqinventory", null);
        }
    }
}
