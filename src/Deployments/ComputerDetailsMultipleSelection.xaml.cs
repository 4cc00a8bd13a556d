/*
 * Code-behind for a sidebar section whose constructor only loads its markup through
 * InitializeComponent; it holds no other logic.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///     Interaction logic for ComputerDetailsMultipleSelection.xaml
    /// </summary>
    public partial class ComputerDetailsMultipleSelection : DevEx.SidebarSection
    {
        public ComputerDetailsMultipleSelection()
        {
            InitializeComponent();
        }
    }
}
