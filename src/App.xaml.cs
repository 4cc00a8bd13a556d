/*
 * Application startup and the handlers that keep the background service's user name in step with
 * saved credentials. Startup runs in a fixed order: it parses the command-line arguments, hooks
 * the diagnostic windows, opens or upgrades the database, loads theme and icons, runs the startup
 * wizard if needed, starts update checks and the background service, binds print settings, reloads
 * the view models and finally shows the main window. The shutdown mode stays explicit until the
 * main window is about to exist, so each early exit must call Shutdown itself. Credential watching
 * is hooked last, after the reload, so the initial load does not trigger it.
 */
using QuabeNix.Application;
using QuabeNix.Authentication;
using QuabeNix.CommandLine;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.Diagnostics;
using QuabeNix.Icons;
using QuabeNix.Issues;
using QuabeNix.License;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Preferences;
using QuabeNix.QuaneVik.StartupWizard;
using QuabeNix.Preferences;
using QuabeNix.Remote.Agent;
using QuabeNix.Services;
using QuabeNix.Updating;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;

namespace QuabeNix.QuaneVik;

partial class App
{
	public App()
	{
		InitializeComponent();
	}

	#region Properties

	[NotNull]
	internal static MainWindow MainWindow => Current.Dispatcher.SafeInvokeWait(() => Assert.NotNull(Current.Windows.OfType<MainWindow>().First()));

	public static Window? ActiveWindow => Types.GetActiveWindow(Current);

	[NotNull]
	public static new App Current => (App)Assert.NotNull(System.Windows.Application.Current);

	public Parameters Parameters { get; private set; }

	#endregion

	#region Event Handling

	/// <summary>
	/// Runs when any credential is saved. If the saved credential's user name matches the service's
	/// user name (ignoring case), that name is pushed back to the service view model. Errors are
	/// only logged, since no user action triggered this.
	/// </summary>
	private void AllCredentials_Saved([NotNull] CredentialsId id)
	{
		try
		{
			Prompt.ShowWaitPointer();

			var credentials = CredentialsViewModel.Get(id);
			if (credentials != null && StringExtensions.EqualsIgnoreCase(ServerService.Current.UserName, credentials.UserName))
			{
				ServerServiceViewModel.Current.SetUserName(credentials.UserName);
			}
		}
		catch (Exception x)
		{
			Log.Current.Error(x);
		}
	}

	private void AllCredentialsChanged(object sender, WatchListChangeEventArgs<CredentialsViewModel> e)
	{
		// Only removals or replacements carry an old item; plain additions are ignored.
		if (e.HasOldItem)
		{
			// A reload replaces the list wholesale, so its removals must not reset the service
			// user.
			if (AppViewModel.Current.IsReloading) return;

			try
			{
				Prompt.ShowWaitPointer();
				// When the removed credential was the one the service runs as, the service falls
				// back to the default credential's user name.
				if (StringExtensions.EqualsIgnoreCase(ServerService.Current.UserName, e.OldItem.UserName))
				{
					ServerServiceViewModel.Current.SetUserName(CredentialsViewModel.Default.Current.UserName);
				}
			}
			catch (Exception x)
			{
				Prompt.Warning("The background service credentials couldn't be updated.", x);
			}
		}
	}

	private void Application_Startup(object sender, [NotNull] StartupEventArgs e)
	{
		// Closing the wizard or database dialogs would otherwise end the process before the main
		// window exists.
		ShutdownMode = ShutdownMode.OnExplicitShutdown;

		try
		{
			Parameters = new Parameters(e.Args);

			QuabeNix.Issues.ErrorWindow.GetExtraDiagnosticInformation += ErrorWindow_GetExtraDiagnosticInformation;
			QuabeNix.Issues.DiagnoseWindow.GetActions += DiagnoseWindow_GetActions;

			// False means the user declined a restore or the database couldn't be opened; the app
			// then exits.
			if (!InitializeDatabase())
			{
				Shutdown();
				return;
			}

			DiagnosePanel.DisplayOnlyErrorTypes.Add(typeof(NoPathDefiniedException).FullName);

			DevExpress.Xpf.Core.ThemeManager.ApplicationThemeName = "Office2013";

			LoadStockIcons();
			ShowStartupWizard();
			// Stops here while the wizard still reports it needs to run, including after
			// ShowStartupWizard has already called Shutdown.
			if (StartupWizardWindow.NeedsToRun) return;

			UpdateDownloadWindow.ConfirmInstallCallback = ConfirmUpgradeInstall;
			if (UpdateChecker.Current.IsAutoCheckEnabled)
			{
				UpdateChecker.Current.Start();
			}

			// Runs off the UI thread so starting the service doesn't hold up the main window.
			Threads.StartBackgroundThread(StartBackgroundService, "Start Background Service");

			PrintingBindings();

			ViewModelService.Current.InitializeEventListeners();
			// From here on, closing the main window ends the application.
			ShutdownMode = ShutdownMode.OnMainWindowClose;

			AppViewModel.Current.Reload.Execute();

			var window = new MainWindow();

			Program.CloseSplashScreen();
			window.Show();
			window.Activate();
			// Setting Topmost on and then off raises the window above other programs without
			// pinning it there.
			window.Topmost = true;
			window.Topmost = false;

			WatchForCredentialsChange();
		}
		catch (Exception x)
		{
			// Any startup failure is reported and the app exits explicitly, because the shutdown
			// mode may still be explicit.
			Prompt.Warning(x);
			Shutdown();
		}
	}

	private bool ConfirmUpgradeInstall()
	{
		// Returns true without asking when nothing is running; with 3 running it asks "Installing
		// the upgrade will abort 3 Running Deployments, continue?".
		var activeDeployments = DeploymentViewModel.AllLocalDeployments.Count(item => item.IsRunning);
		if (activeDeployments > 0)
		{
			var text = IntExtensions.ToString(activeDeployments, "1 Running Deployment", "{0} Running Deployments");
			var message = Formatting.FormatWith("Installing the upgrade will abort {0}, continue?", text);

			return Prompt.Ask(message, false);
		}
		return true;
	}

	private void DiagnoseWindow_GetActions(object sender, [NotNull] DiagnoseWindowGetActionsArgs e)
	{
		// Errors are matched by data values and by full type name strings, and each match adds one
		// action button.
		if (e.Error.Data.GetValue("Computer Name").IsNotEmpty())
		{
			e.AddAction(new("Try Remote Repair", RemoteRepair.Open));
		}

		if (e.Error.Type.Equals(typeof(TargetExcludedException).FullName))
		{
			e.AddAction(new("Adjust target filters", item =>
			{
				// A diagnose window that is the active window is closed before the preferences
				// panel opens.
				if (ActiveWindow is DiagnoseWindow) ActiveWindow.Close();
				PreferencesWindow.ShowPanel(typeof(TargetFiltersSettingsViewModel));
			}));
		}

		if (e.Error.Type.Equals(typeof(OfflinePolicyException).FullName))
		{
			e.AddAction(new("Adjust offline policy", item =>
			{
				if (ActiveWindow is DiagnoseWindow) ActiveWindow.Close();
				PreferencesWindow.ShowPanel(typeof(DeploymentSettingsViewModel));
			}));
		}
	}

	private void ErrorWindow_GetExtraDiagnosticInformation(object sender, [NotNull] ErrorWindow.ExtraDiagnosticInformationEventArgs e)
	{
		var text = ProductLicenseViewModel.Current.ModeText;
		// For example, a ModeText of "Standard" in trial becomes "Standard (trial)".
		if (ProductLicenseViewModel.Current.IsTrial)
		{
			text += " (trial)";
		}

		e.Items["License Mode"] = text;
		e.Items["Database"] = DatabaseSettings.Current.FileName;
	}

	private bool InitializeDatabase()
	{
		DatabaseSettings.Initialize("");
		// A schema older than the required version can't be upgraded in place here, so the user is
		// offered a restore; RestoreDatabase is the callback that performs it.
		if (DatabaseManager.Current.RequiredVersion > DatabaseManager.Current.Schema.Version)
		{
			if (!DatabaseRestoreRequiredWindow.PromptForRestore(RestoreDatabase))
			{
				return false;
			}
			Program.ShowSplashScreen();
		}

		try
		{
			// Only SQLite errors are handled here; any other exception reaches the catch in
			// Application_Startup.
			if (DatabaseUpgradeWindow.DoUpdate())
			{
				Program.ShowSplashScreen();
			}
			return true;
		}
		catch (QuabeNix.Data.SQLite.SqliteException x)
		{
			DatabaseAccessFailedWindow.Open(x);
			return false;
		}
	}

	private void LoadStockIcons()
	{
		foreach (var iconPair in StockIcons.AllIcons)
		{
			// Each stock icon is stored as a bitmap in the application resources under its key, so
			// XAML can look it up by that key.
			Resources[Assert.NotNull(iconPair.Key)] = Types.ToBitmapImage(iconPair.Value);
		}
	}

	private void PrintingBindings()
	{
		var printingSettings = PrintingSettingsViewModel.Current;

		// Each output manager property is bound to the same-named property of the printing
		// settings object.
		static Binding GetBinding(string propertyName, object source) => new Binding(propertyName) { Source = source };
		var manager = OutputManager.Current;

		BindingOperations.SetBinding(manager, OutputManager.MarginBottomProperty, GetBinding("MarginBottom", printingSettings));
		BindingOperations.SetBinding(manager, OutputManager.MarginLeftProperty, GetBinding("MarginLeft", printingSettings));
		BindingOperations.SetBinding(manager, OutputManager.MarginRightProperty, GetBinding("MarginRight", printingSettings));
		BindingOperations.SetBinding(manager, OutputManager.MarginTopProperty, GetBinding("MarginTop", printingSettings));
		BindingOperations.SetBinding(manager, OutputManager.HeaderProperty, GetBinding("Header", printingSettings));
		BindingOperations.SetBinding(manager, OutputManager.FooterProperty, GetBinding("Footer", printingSettings));
	}

	private bool RestoreDatabase(string backupFile)
	{
		// The service is stopped first and polled every 250 ms for about 2 seconds; the restore
		// proceeds even if it is still running.
		ServerService.Current.Stop();
		var stopped = DateTime.Now;
		while (ServerService.Current.IsRunning && stopped.Elapsed() < TimeSpan.FromSeconds(2)) Thread.Sleep(TimeSpan.FromMilliseconds(250));

		try
		{
			Prompt.ShowWaitPointer();
			DatabaseManager.Current.RestoreFromBackup(backupFile);
		}
		catch (Exception x)
		{
			// Win32 error 32 is a sharing violation, meaning another process holds the database
			// file.
			if (Win32.IsWin32Error(x, 32))
			{
				Prompt.Warning("The database is currently open by another program and can't be restored.  Close all programs and try again.");
			}
			else
			{
				Prompt.Warning(x);
			}

			return false;
		}

		return true;
	}

	private void ShowStartupWizard()
	{
		if (StartupWizardWindow.NeedsToRun)
		{
			Program.CloseSplashScreen();
			if (!StartupWizardWindow.ShowWindow())
			{
				Shutdown();
				return;
			}
			Program.ShowSplashScreen();
		}
	}

	private void StartBackgroundService()
	{
		// In debug runs the background service is never started.
		if (IsDebug) return;

		try
		{
			// With no stored user name the default credential's user is used; otherwise the
			// existing name is applied again before the service starts.
			if (ServerService.Current.UserName.IsEmpty())
			{
				ServerService.Current.ResetUserName(Credentials.OpenDefault().UserName);
			}
			else
			{
				ServerService.Current.ResetUserName(ServerService.Current.UserName);
			}
			ServerService.Current.Start();
		}
		catch (Exception x)
		{
			Log.Current.Error(x);
		}
	}

	private void WatchForCredentialsChange()
	{
		// Saves and list changes are handled separately: saves may update the name, removals fall
		// back to the default user.
		Credentials.Updated.Published += AllCredentials_Saved;
		CredentialsViewModel.AllCredentials.Changed.Published += AllCredentialsChanged;
	}

	#endregion
}
