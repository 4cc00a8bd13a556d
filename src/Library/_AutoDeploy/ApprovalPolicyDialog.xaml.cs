/*
 * Shows a modal approval-policy dialog whenever a schedule view model publishes its
 * change-approval prompt. The dialog's data context is the schedule's Clone() result, not the
 * schedule passed in, and the dialog closes itself when that clone raises ChangesAccepted.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System;
    using QuabeNix.Controls;

    public partial class ApprovalPolicyDialog
    {
        public ApprovalPolicyDialog()
        {
            InitializeComponent();
        }

        void ChangesAccepted(object sender, EventArgs e)
        {
            this.Close();
        }
        
        static void OnPromptChangeApprovalPolicyOnPublished(AutoDeploySchedulePackageViewModel schedule)
        {
            var dialog = new ApprovalPolicyDialog();
            dialog.DataContext = schedule = schedule.Clone();

            // The subscription is on the clone bound to the dialog, so acceptance raised on the
            // original schedule would not close it.
            schedule.ChangesAccepted.Subscribe(dialog.ChangesAccepted);

            dialog.ShowDialog(App.ActiveWindow);
        }

        [ViewModelEventInitializer]
        static void ViewModelEventInitializer()
        {
            AutoDeploySchedulePackageViewModel.CommandHandlers.OnPromptChangeApprovalPolicy.Published += OnPromptChangeApprovalPolicyOnPublished;
        }
    }
}
