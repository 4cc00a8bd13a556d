using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Authentication;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Issues;
using QuabeNix.License;
using QuabeNix.Net;
using QuabeNix.Preferences;
using QuabeNix.Remote.Agent;
using QuabeNix.Reports;
using QuabeNix.QuaneVik;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.Targets;

namespace QuabeNix.QuaneVik.Deployments
{
	/// <summary>
	/// Interaction logic for DeploymentWindow.xaml
	/// </summary>
	internal sealed partial class DeploymentWindow
	{
		#region Fields

		/// <summary>
		/// Action run on the deployment after the Save operation has completed.
		/// </summary>
		public Action<DeploymentViewModel> _selectAfterSave;
		/// <summary>
		/// Open overrides this with its redirectToPackagePage argument.
		/// </summary>
		private bool _redirectToPackagePage = true;

		#endregion

		#region Constructor


		/// <summary>
		/// Initializes a new instance of <see cref="DeploymentWindow"/>.
		/// </summary>
		private DeploymentWindow()
		{
			// DeploymentWindow_Loaded restores the retry-queue expander state.
			Loaded += DeploymentWindow_Loaded;
			InitializeComponent();
			using (var uiSettings = this.Settings())
			{
				uiSettings.ReadWindowSize(this);
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="DeploymentWindow"/>.
		/// </summary>
		/// <param name="deployment">A <see cref="DeploymentViewModel"/>.</param>
		private DeploymentWindow(DeploymentViewModel deployment)
			: this()
		{
			DataContext = deployment;
			// Closes this window when its deployment's package is removed from the local packages.
			PackageViewModel.AllLocalPackages.Changed.Subscribe(PackagesChanged);
		}

		private void PackagesChanged(object sender, Containers.WatchCollectionChangeEventArgs<PackageViewModel> e)
		{
			if (e.HasOldItem && e.OldItem.Id == Deployment.PackageId)
			{
				Close();
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The data context for this window,
		/// the <see cref="DeploymentViewModel"/> for the deployment selected in the deployment list.
		/// </summary>
		private DeploymentViewModel Deployment
		{
			get
			{
				return DataContext as DeploymentViewModel;
			}
		}

		#endregion

		#region CommandBinding Handlers

		private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		private void ConfigureMailLink_Click(object sender, RoutedEventArgs e)
		{
			PreferencesWindow.ShowPanel(typeof(MailServerSettingsViewModel), null);
		}

		/// <summary>
		/// Called when deployment window loads.
		/// Loads the UI settings for the user to this session.
		/// </summary>
		/// <param name="sender">The owner object.</param>
		/// <param name="e">The event args.</param>
		private void DeploymentWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Keyed by the window type, the same key RetryQueueSettingsEditor_OnControlExpanded
			// writes "Is Expanded" under.
			using (var uiSettings = new UISettings(typeof(DeploymentWindow)))
			{
				_retryQueueSettingsEditor._expander.IsExpanded = uiSettings.ReadBoolean("Is Expanded", false);
			}
		}

		/// <summary>
		/// When the "Last Send Notify" flag is set, this returns the report named "Notification".
		/// Otherwise it returns the stored "Last Report Id". It returns null when the named report
		/// does not exist.
		/// </summary>
		private static DetailReportDefinitionId GetLastReportId(UISettings settings)
		{
			DetailReportDefinitionId reportIdRead = null;
			var sendNotificationPreviouslyRead = settings.ReadBoolean("Last Send Notify", false);
			if (sendNotificationPreviouslyRead)
			{
				var messageReport = DetailReportDefinition.OpenAll().FirstOrDefault(item => item.Name.Equals("Notification"));
				if (messageReport != null)
					reportIdRead = messageReport.Id;
			}
			else
			{
				reportIdRead = settings.ReadString("Last Report Id", string.Empty).AsRowId<DetailReportDefinitionId>();
			}

			return reportIdRead;
		}

		private static void OnCreateSchedule_Finished(ScheduleViewModel schedule)
		{
			// Only the first open deployment window whose package is in the new schedule is
			// closed.
			var window = System.Windows.Application.Current.Windows.OfType<DeploymentWindow>().FirstOrDefault(item => schedule.Packages.Any(package => package.Id == item.Deployment.PackageId));
			if (window != null)
			{
				Prompt.ShowWaitPointer();
				window.Close();
			}
		}

		private static void OnPromptToStartOnPublished(DeploymentViewModel deployment)
		{
			Open(deployment, false);
		}

		/// <summary>
		/// Always creates a new window, even if one is already open for the deployment. Saved
		/// choices are applied only to deployments that are not redeploys.
		/// </summary>
		public static void Open(DeploymentViewModel deployment, bool isRedeploy, bool redirectToPackagePage = true,
			Action<DeploymentViewModel> runAfterSave = null, TargetListViewModel targetList = null)
		{
			var window = new DeploymentWindow(deployment)
			{
				_redirectToPackagePage = redirectToPackagePage,
				_selectAfterSave = runAfterSave
			};
			if (!isRedeploy)
			{
				// Load recently used username and user type selections based on Deployment UI settings saved from last session
				using (var settings = window.Settings())
				{
					deployment.RunAs = settings.ReadString("Last RunAs", string.Empty).AsEnum<RunAsUser>();
					// A credentials Id the deployment already has is kept. RunAs and the
					// notification report are always overwritten from settings.
					deployment.CredentialsId = deployment.CredentialsId ?? settings.ReadString("Last User ID", string.Empty).AsRowId<CredentialsId>();
					deployment.SendNotify = GetLastReportId(settings);
				}
			}

			if (targetList != null)
			{
				// Target retrieval starts before the window is shown.
				window.TargetsEditor.RetrieveTargetsAsync(targetList);
			}

			window.Show();
		}

		private void RetryQueueSettingsEditor_OnControlExpanded(object sender, EventArgs e)
		{
			var args = e as BoolEventArgs;
			if (args != null)
			{
				using (var uiSettings = new UISettings(typeof(DeploymentWindow)))
				{
					uiSettings.WriteBoolean("Is Expanded", args.isExpanded);
				}
				// If the window doesn't already have even enough room to display expanded content, resize it to accommodate.
				if (args.isExpanded && Height < 430)
					Height = 430;
			}
		}

		private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Disabled until the window has loaded.
			e.CanExecute = IsLoaded && Deployment.CanSave;
		}

		private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Prompt.ShowWaitPointer();
			// Copied first because the settings written below read RunAs from the deployment.
			Deployment.RunAs = RunAsBox.EditValue;
			// Save Deployment UI settings for next time if changed.
			using (var settings = this.Settings())
			{
				// Stores an empty string when no credentials are chosen.
				settings.WriteString("Last User ID", CredentialsBox.Credentials == null ? string.Empty : CredentialsBox.Credentials.CredentialsId.AsString());
				settings.WriteString("Last RunAs", Deployment.RunAs.AsString());
				settings.WriteString("Last Report Id", Deployment.SendNotify.AsString());
				// Clears the flag GetLastReportId checks first, leaving "Last Report Id" as the
				// stored choice.
				settings.WriteObject("Last Send Notify", null, null);
				if (RememberForNextTimeBox.IsChecked.AsBool())
				{
					var targetNames = Deployment.Targets.OfType<TargetComputerViewModel>()
						.Select(item => item.Name).ToList();
					settings.WriteStrings("Last Targets", targetNames);
				}
				else
				{
					// Unchecking overwrites the saved targets, so nothing is restored next time.
					settings.WriteString("Last Targets", string.Empty, string.Empty);
				}
			}

			// The settings are written and the window closed before the save. Only
			// PackageMissingException is handled; other exceptions propagate. The page redirect
			// and the callback still run after a handled PackageMissingException.
			this.Close(true);

			// Save the deployment to disk.
			try
			{
				Deployment.Save();
			}
			catch (PackageMissingException error)
			{
				DiagnoseWindow.Show(Error.Create(error));
			}

			if (_redirectToPackagePage)
				Deployment.Commands.GotoPage.Execute();

			if (_selectAfterSave != null)
				_selectAfterSave(Deployment);

			App.MainWindow.Activate();
		}

		/// <summary>
		/// Sets the <see cref="DeploymentViewModel.CredentialsId" /> property.
		/// </summary>
		/// <param name="sender">Triggered the command.</param>
		/// <param name="e">Parameters for the command.  The command parameter is the credentials as a string.</param>
		private void SetDeploymentUser_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (Deployment != null)
			{
				// A parameter that opens no credentials leaves CredentialsId unchanged.
				var credentials = Credentials.Open(e.Parameter.AsString());
				if (credentials != null)
					Deployment.CredentialsId = credentials.Id;
			}
		}

		#endregion

		#region Static initializer

		/// <summary>
		/// Initializer for <c>ViewModel</c> events in <see cref="DeploymentWindow"/> class.
		/// </summary>
		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			// Static handlers registered once for the process, not per window.
			ScheduleViewModel.CommandHandlers.OnCreateScheduleFinished.Published += OnCreateSchedule_Finished;
			DeploymentViewModel.CommandHandlers.OnPromptToStart.Published += OnPromptToStartOnPublished;
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Event handler for <see cref="Window.Loaded"/> event.
		/// Sets up new deployment window.
		/// </summary>
		/// <param name="sender">The owner object.</param>
		/// <param name="e">The event args.</param>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Display last used credential
			using (var settings = this.Settings())
			{
				// The last credentials are shown only when the deployment has no user name.
				if (Deployment.UserName.IsEmpty())
				{
					CredentialsBox.Credentials = CredentialsViewModel.Get(settings.ReadString("Last User ID", string.Empty).AsRowId<CredentialsId>());
				}

				RunAsBox.EditValue = Deployment.RunAs;

				if (ProductLicenseViewModel.Current.IsNotFreeMode)
				{
					// Runs on every load, redeploys included, but only outside free mode.
					Deployment.SendNotify = GetLastReportId(settings);
				}

				TargetsEditor.ComputerNameBox.Focus();
				// Saved targets are restored only into a deployment with no targets. The remember
				// box is checked only when that restore added some.
				if (Deployment.Targets.IsEmpty())
				{

					// Try to retrieve the last saved targets from the Deployment UI Settings in the Registry
					// If the name is invalid, the targets won't be added.
					var targetNames = settings.ReadStrings("Last Targets", null).ToList();
					if (targetNames.IsNotEmpty())
					{
						Deployment.Targets.AddItems(targetNames.Select(item => new TargetComputerViewModel(new TargetComputer(item))));
					}

					if (Deployment.Targets.IsNotEmpty())
					{
						RememberForNextTimeBox.IsChecked = true;
					}
				}
			}
		}
		#endregion
	}
}
