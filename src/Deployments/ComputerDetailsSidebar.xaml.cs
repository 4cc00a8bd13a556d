/*
 * Code-behind for a sidebar user control whose constructor only loads its markup through
 * InitializeComponent; it has no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    /// Interaction logic for ComputerDetailsSidebar.xaml
    /// </summary>
    public partial class ComputerDetailsSidebar : UserControl
    {
        public ComputerDetailsSidebar()
        {
            InitializeComponent();
        }
    }
}
