using System.Windows.Controls;
using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for AutoDeployPreferencesControl.xaml
    /// </summary>
    public partial class AutoDeployPreferencesControl : AAUserControl
    {
        /// <summary>
        /// Loads the XAML content; this control adds no code-behind logic beyond that.
        /// </summary>
        public AutoDeployPreferencesControl()
        {
            InitializeComponent();
        }
    }
}
