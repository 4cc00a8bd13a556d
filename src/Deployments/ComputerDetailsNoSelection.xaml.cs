/*
 * Code-behind for a user control whose constructor only loads its markup through
 * InitializeComponent; it adds no behaviour.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///     Interaction logic for ComputerDetailsNoSelection.xaml
    /// </summary>
    public partial class ComputerDetailsNoSelection : UserControl
    {
        public ComputerDetailsNoSelection()
        {
            InitializeComponent();
        }
    }
}
