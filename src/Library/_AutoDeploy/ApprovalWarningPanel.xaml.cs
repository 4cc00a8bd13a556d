using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for ApprovalWarningPanel.xaml
    /// </summary>
    public partial class ApprovalWarningPanel : AAUserControl
    {
        /// <summary>
        /// Loads the XAML content; all behavior is defined in markup.
        /// </summary>
        public ApprovalWarningPanel()
        {
            InitializeComponent();
        }
    }
}
