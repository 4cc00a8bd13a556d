/*
 * Collects a domain, user name and password for the startup wizard, tests them, and assigns the
 * resulting account to the server service. The wizard window runs Save against this panel and
 * reads IsSaved to decide whether it may finish. Next also tests the credentials. If that test
 * throws, the window's Next handler catches it and stays on this panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.ActiveDirectory;
using QuabeNix.Authentication;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.Net;
using QuabeNix.QuaneVik;

namespace QuabeNix.QuaneVik.StartupWizard
{
	internal sealed partial class CredentialsPanel : IWizardPanel
	{
		public CredentialsPanel()
		{
			// Runs before the controls exist; the save handler later looks up an existing entry
			// with CredentialsViewModel.Get.
			CredentialsViewModel.Load();
			InitializeComponent();

			DomainNameBox.Text = Network.CurrentUserDomainName;
			// A domain equal to the machine name means a local account, so the box is cleared and
			// FullUserName falls back to ".".
			if (Network.CurrentUserDomainName.EqualsIgnoreCase(Environment.MachineName))
			{
				DomainNameBox.Text = string.Empty;
			}
			UserNameBox.Text = Network.CurrentUserName;
		}

		public static CredentialsPanel Current
		{
			get
			{
				// ShowPanel keeps only one child, so this is null whenever another panel is
				// showing.
				return App.Current.Dispatcher.SafeInvokeWait(
					() => StartupWizardWindow.Current.ContentPanel.Children.OfType<CredentialsPanel>().FirstOrDefault());
			}
		}

		private string FullUserName
		{
			// Blank domain becomes "."; for example domain "  " and user " bob " give ".\bob".
			get { return (DomainNameBox.Text.Trim().IfEmpty(".") + @"\" + UserNameBox.Text.Trim()); }
		}

		#region IWizardPanel Members

		public bool IsSaved { get; private set; }

		#endregion

		private void MoreInfoLink_Click(object sender, RoutedEventArgs e)
		{
			Application.Documentation.ShowTopic("Credentials");
		}

		private void SaveBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ErrorBlock.Hide();
			// Reuses the stored entry for this full name, otherwise starts a new one.
			var credentials = CredentialsViewModel.Get(FullUserName) ?? new CredentialsViewModel();
			credentials.UserName = FullUserName;
			credentials.Password = PasswordBox.Password;

			try
			{
				if (!UnitTesting.IsTestComplete)
				{
					credentials.TestCredentials();
				}
				credentials.AcceptChanges();

				// Decided before SetUserName, while the service still holds the old name; only a
				// running service whose account changes is restarted.
				var restart = ServerService.Current.IsUserNameDifferent(credentials.UserName) && ServerService.Current.IsRunning;
				ServerService.Current.SetUserName(credentials.UserName);
				if (restart)
				{
					ServerService.Current.Restart();
				}
				IsSaved = true;
			}
			catch (Exception ex)
			{
				// Leaves the password selected for retyping; IsSaved false makes the window's save
				// loop stop.
				ErrorBlock.Show();
				ErrorMessageBlock.Text = ex.Message;
				PasswordBox.Focus();
				PasswordBox.SelectAll();
				IsSaved = false;
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			PasswordBox.Focus();
		}

		private void WizardNextBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (!IsLoaded)
			{
				return;
			}
			try
			{
				// The domain may be blank, but a blank or whitespace-only user name keeps Next
				// disabled.
				e.CanExecute = (UserNameBox.Text.Trim().IsNotEmpty());
			}
			catch (Exception ex)
			{
				Log.Current.Debug(ex);
				e.CanExecute = false;
			}
		}

		private void WizardNextBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (!UnitTesting.IsTestComplete)
			{
				Prompt.ShowWaitPointer();
				// A throwaway view model: it is only tested, never accepted or stored.
				new CredentialsViewModel { UserName = FullUserName, Password = PasswordBox.Password }.TestCredentials();
			}
		}
	}
}
