/*
 * Shows the status of one deployment, with routed command handlers for abort, navigating the main
 * window, opening a package or schedule, and redeploying. Open reuses a window whose deployment is
 * == to the given one, or creates a new window. Every CanExecute handler starts from false,
 * reports false until the window is loaded, and logs any exception at debug level. Every Executed
 * handler shows its failures as a warning. The redeploy commands build a new DeploymentViewModel
 * from the current one and a set of computers, then pass it to DeploymentWindow.Open.
 */
namespace QuabeNix.QuaneVik.Deployments
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using QuabeNix.Commands;
    using QuabeNix.Controls;
    using QuabeNix.Diagnostics;
    using QuabeNix.General;
    using QuabeNix.QuaneVik.Packages;

    internal sealed partial class DeploymentStatusWindow : AAWindow
    {
        /// <summary>
        /// The saved window size is applied right after the XAML loads.
        /// </summary>
        public DeploymentStatusWindow()
        {
            InitializeComponent();
            using (UISettings settings = this.Settings())
            {
                settings.ReadWindowSize(this);
            }
        }

        /// <summary>
        /// Null when the data context is not a deployment. The CanExecute handlers that read it
        /// then throw, and their catch blocks turn that into false.
        /// </summary>
        private DeploymentViewModel Deployment => DataContext as DeploymentViewModel;

        private void AbortCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting false first means the early return and any failure both leave the command
            // disabled.
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                e.CanExecute = this.Deployment.IsRunning;
            }
            catch (Exception exc)
            {
                Log.Current.Debug(exc);
                e.CanExecute = false;
            }
        }

        private void AbortCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The wait pointer is shown before Abort runs on this thread.
            Prompt.ShowWaitPointer();
            try
            {
                this.Deployment.Abort();
            }
            catch (Exception exc)
            {
                Prompt.Warning(exc);
            }
        }

        private void GoToPageCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                // Enabled only if GoToPage can run with the main window as its target, since that
                // is where the page opens.
                e.CanExecute = NavigationCommands.GoToPage.CanExecute(e.Parameter, App.MainWindow);
            }
            catch (Exception exc)
            {
                Log.Current.Debug(exc);
                e.CanExecute = false;
            }
        }

        private void GoToPageCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                NavigationCommands.GoToPage.Execute(e.Parameter, App.MainWindow);
                // The main window is activated so the page shown there comes in front of this
                // status window.
                App.MainWindow.Activate();
            }
            catch (Exception exc)
            {
                Prompt.Warning(exc);
            }
        }

        public static void Open(DeploymentViewModel deployment)
        {
            DeploymentStatusWindow window =
                App.Current.Windows.OfType<DeploymentStatusWindow>().FirstOrDefault(
                    item => item.Deployment == deployment);
            if (window == null)
            {
                window = new DeploymentStatusWindow {DataContext = deployment};
            }

            window.Show();
            window.Activate();
        }

        /// <summary>
        /// Enabled only for a PackageViewModel or ScheduleViewModel parameter; any other parameter,
        /// including null, leaves it disabled.
        /// </summary>
        private void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                PackageViewModel package = e.Parameter as PackageViewModel;
                ScheduleViewModel schedule = e.Parameter as ScheduleViewModel;
                if (package != null)
                {
                    e.CanExecute = true;
                }
                else if (schedule != null)
                {
                    e.CanExecute = true;
                }
            }
            catch (Exception exc)
            {
                Log.Current.Debug(exc);
                e.CanExecute = false;
            }
        }

        private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                PackageViewModel package = e.Parameter as PackageViewModel;
                ScheduleViewModel schedule = e.Parameter as ScheduleViewModel;
                if (package != null)
                {
                    PackageWindow.Open(package, null, null);
                }
                else if (schedule != null)
                {
                    // A schedule is opened through its own edit command instead of a window here.
                    schedule.Commands.OpenForEdit.Execute();
                }
            }
            catch (Exception exc)
            {
                Prompt.Warning(exc);
            }
        }

        private void RedeployCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                // Redeploy needs a package on the view model that also reports CanDeploy.
                PackageViewModel package = this.Deployment.Package;
                e.CanExecute = package != null && package.CanDeploy;
            }
            catch (Exception exc)
            {
                Log.Current.Debug(exc);
                e.CanExecute = false;
            }
        }

        private void RedeployCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // need to check if package still exists and find again by id
                Package package = Package.Open(this.Deployment.PackageId);
                // If Open returns null, nothing is opened and no message is shown.
                if (package != null)
                {
                    // The parameter is cast to a sequence of computers; a parameter of any other
                    // type reaches the constructor as null.
                    DeploymentViewModel deployment = new DeploymentViewModel(this.Deployment, e.Parameter as System.Collections.Generic.IEnumerable<DeploymentComputerViewModel>);
                    DeploymentWindow.Open(deployment, true, true, null, null);
                }
            }
            catch (Exception exc)
            {
                Prompt.Warning(exc);
            }
        }

        private void RedeployToFailedCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
            {
                return;
            }

            try
            {
                PackageViewModel package = this.Deployment.Package;
                // Offered only for a failed deployment whose package can still be deployed.
                e.CanExecute = this.Deployment.IsFailed && package != null && package.CanDeploy;
            }
            catch (Exception exc)
            {
                Log.Current.Debug(exc);
                e.CanExecute = false;
            }
        }

        private void RedeployToFailedCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Prompt.ShowWaitPointer();
            try
            {
                // Computers are reloaded from the model and only those with IsFailed are kept, so
                // the new deployment targets just the failed ones. ToList builds the list before
                // it is handed on.
                var computers = this.Deployment.Model.OpenComputers().Where(item => item.IsFailed).ToList();
                if (this.Deployment.Package != null)
                {
                    DeploymentWindow.Open(new DeploymentViewModel(this.Deployment, computers), true, true, null, null);
                }
            }
            catch (Exception exc)
            {
                Prompt.Warning(exc);
            }
        }
    }
}
