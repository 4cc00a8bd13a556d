/*
 * Code-behind for a sidebar user control whose constructor only loads its markup through
 * InitializeComponent; it has no other logic.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///     Interaction logic for DeploymentListSidebarMultipleSelection.xaml
    /// </summary>
    public partial class DeploymentListSidebarMultipleSelection : UserControl
    {
        public DeploymentListSidebarMultipleSelection()
        {
            InitializeComponent();
        }
    }
}
