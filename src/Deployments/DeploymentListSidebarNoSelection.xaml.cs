/*
 * Code-behind for a sidebar user control whose constructor only loads its markup through
 * InitializeComponent; it adds no behaviour.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///     Interaction logic for DeploymentListSidebarNoSelection.xaml
    /// </summary>
    public partial class DeploymentListSidebarNoSelection : UserControl
    {
        public DeploymentListSidebarNoSelection()
        {
            InitializeComponent();
        }
    }
}
