/*
 * Code-behind for an AAUserControl section whose constructor only loads its markup through
 * InitializeComponent; nothing else.
 */
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    ///     Interaction logic for ComputerStatusSection.xaml
    /// </summary>
    public partial class ComputerStatusSection : AAUserControl
    {
        public ComputerStatusSection()
        {
            InitializeComponent();
        }
    }
}
