using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for ApprovalWarningLink.xaml
    /// </summary>
    public partial class ApprovalWarningLink : AAUserControl
    {
        /// <summary>
        /// Loads the XAML content; all behavior is defined in markup.
        /// </summary>
        public ApprovalWarningLink()
        {
            InitializeComponent();
        }
    }
}
