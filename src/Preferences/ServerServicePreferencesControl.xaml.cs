/*
 * Preferences panel that starts, stops and restarts the server service and picks the account it
 * runs under. Start and Stop availability comes from the busy, running and starting flags of
 * ServerService.Current and is requeried whenever the bound ServerServiceViewModel raises
 * PropertyChanged; that subscription follows the DataContext. Choosing credentials restarts the
 * service when the choice differs, when the credentials in use were edited in the dialog, or when
 * the service is not running.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Authentication;
using QuabeNix.Commands;
using QuabeNix.Diagnostics;
using QuabeNix.QuaneVik.ServerConnection;
using QuabeNix.Preferences;
using QuabeNix;
using QuabeNix.QuaneVik;
using QuabeNix.Services;

namespace QuabeNix.QuaneVik.Preferences
{
    [PreferencesPanel(typeof(ServerServiceViewModel))]
    internal sealed partial class ServerServicePreferencesControl
    {
        public ServerServicePreferencesControl()
        {
            InitializeComponent();
        }

        private void ChangeUserLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Matches the current user name case-insensitively against all stored credentials;
                // null when none match.
                var oldCredentials = CredentialsViewModel.AllCredentials.FirstOrDefault(item => item.UserName.EqualsIgnoreCase(ServerServiceViewModel.Current.UserName));
                var credentialsUpdated = false;
                // Records whether the credentials in use were edited while the dialog is open,
                // since an edit keeps the same object yet still needs a restart to apply.
                Action<CredentialsId> onUpdated = id =>
                {
                    if (oldCredentials != null && oldCredentials.CredentialsId == id) credentialsUpdated = true;
                };
                Credentials.Updated.Subscribe(onUpdated);
                var credential = AllCredentialsWindow.SelectCredentials(oldCredentials);
                Credentials.Updated.Unsubscribe(onUpdated);
                // A null result means the dialog was cancelled and the service is left untouched.
                if (credential != null)
                {
                    // For example, picking the same unedited credentials while the service runs
                    // does nothing, while the same credentials with a changed password, or any
                    // pick while the service is stopped, leads to a restart.
                    if (credential != oldCredentials || credentialsUpdated || !ServerService.Current.IsRunning)
                    {
                        Prompt.ShowWaitPointer();
                        ServerServiceViewModel.Current.SetUserName(credential.UserName.AsString());
                        ServerService.Current.Restart();
                    }
                }
            }
            catch (Exception error)
            {
                Prompt.Warning(error);
            }
        }

        private void ServerService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forces WPF to re-evaluate CanExecute, so the Start and Stop buttons follow the
            // service state.
            CommandManager.InvalidateRequerySuggested();
        }

        private void StartServerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Defaults to false so the commands stay disabled while the control is not loaded.
            e.CanExecute = false;

            if (!IsLoaded) return;

            try
            {
                // Start is offered only when the service is idle: not busy, not running and not
                // already starting.
                e.CanExecute = (!ServerService.Current.IsBusy && !ServerService.Current.IsRunning && !ServerService.Current.IsStarting);
            }
            catch (Exception error)
            {
                // Errors while reading the service state are only logged at debug level and leave
                // the command disabled.
                Log.Current.Debug(error);
                e.CanExecute = false;
            }
        }

        private void StartServerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Prompt.ShowWaitPointer();
            try
            {
                ServerService.Current.Start();
            }
            catch (Exception error)
            {
                Prompt.Warning(error);
            }
        }

        private void StopServerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded) return;

            try
            {
                // Stop is offered whenever the service is running and not busy.
                e.CanExecute = (!ServerService.Current.IsBusy && ServerService.Current.IsRunning);
            }
            catch (Exception error)
            {
                Log.Current.Debug(error);
                e.CanExecute = false;
            }
        }

        private void StopServerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                ServerService.Current.Stop();
            }
            catch (Exception error)
            {
                Prompt.Warning(error);
            }
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaches from the old view model so its property changes no longer requery commands
            // for this control.
            var oldServerService = e.OldValue as ServerServiceViewModel;
            if (oldServerService != null) oldServerService.PropertyChanged -= ServerService_PropertyChanged;

            var newServerService = e.NewValue as ServerServiceViewModel;
            if (newServerService != null) newServerService.PropertyChanged += ServerService_PropertyChanged;
        }
    }
}
