using System.Windows.Markup;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for PackageLibraryGetEnterpriseTrialControl.xaml
    /// </summary>
    public partial class PackageLibraryGetEnterpriseTrialControl : AAUserControl
    {
        /// <summary>
        /// Loads the XAML markup; the control has no code-behind logic beyond that.
        /// </summary>
        public PackageLibraryGetEnterpriseTrialControl()
        {
            InitializeComponent();
        }
    }
}
