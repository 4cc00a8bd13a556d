/*
 * Code-behind for a user control whose constructor only loads its markup through
 * InitializeComponent; it adds no behaviour of its own.
 */
using System.Windows.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///     Interaction logic for ComputerDetailsSingleSelection.xaml
    /// </summary>
    public partial class ComputerDetailsSingleSelection : UserControl
    {
        public ComputerDetailsSingleSelection()
        {
            InitializeComponent();
        }
    }
}
