/*
 * Code-behind for a confirmation dialog whose modal result is meant to become a command callback's
 * Allow flag.
 */
namespace QuabeNix.QuaneVik.Library
{
    using QuabeNix.Controls;

    public partial class PromptDetachFromLocalPackageDialog
    {
        public PromptDetachFromLocalPackageDialog()
        {
            InitializeComponent();
        }

        [ViewModelEventInitializer]
        static void ViewModelEventInitializer()
        {
        }

        static void OnPromptDetachFromLocalSchedule_Published(CommandCallbackApprovalEventArgs e)
        {
            // The dialog is shown over the main window, and its ShowDialog result is assigned
            // directly to Allow.
            e.Allow = new PromptDetachFromLocalPackageDialog()
                          .ShowDialog(App.MainWindow);
        }
    }
}
