using QuabeNix.Controls;
using QuabeNix.License;

namespace QuabeNix.QuaneVik.Library
{
    public partial class NewEnterpriseTrialDialog : AAWindow
    {
        public NewEnterpriseTrialDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static hook, so a successful trial request opens this dialog without an existing
        /// instance.
        /// </summary>
        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            ProductLicenseViewModel.Current.Commands.OnGetEnterpriseTrialSuccess.Published += OnGetEnterpriseTrialSuccess_Published;
        }

        private static void OnGetEnterpriseTrialSuccess_Published()
        {
            // Library update is requested before the dialog opens; a fresh dialog is created per
            // event.
            PackageLibraryServer.Current.Update();
            new NewEnterpriseTrialDialog().ShowDialog(App.MainWindow);
        }
    }
}
