using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for AutoDeployApprovalsLink.xaml
    /// </summary>
    public partial class AutoDeployApprovalsLink : AAUserControl
    {
        /// <summary>
        /// Loads the XAML content; all behavior is defined in markup.
        /// </summary>
        public AutoDeployApprovalsLink()
        {
            InitializeComponent();
        }
    }
}
