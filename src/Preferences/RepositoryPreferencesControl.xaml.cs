/*
 * Preferences panel for the repository location, bound to the shared current repository settings.
 * It lets the user browse for a folder, which is stored as a UNC path, and opens the expanded path
 * in Windows Explorer, creating the folder first if it is missing. A static helper waits while a
 * settings test is running and then shows this panel if the repository setting has an error or an
 * empty path.
 */
namespace QuabeNix.QuaneVik.Preferences
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Windows.Input;
	using QuabeNix.Commands;
	using QuabeNix.Controls;
	using QuabeNix.Diagnostics;
	using QuabeNix.Preferences;

	[PreferencesPanel(typeof(RepositorySettingsViewModel))]
	sealed partial class RepositoryPreferencesControl : AAUserControl
	{
		public RepositoryPreferencesControl()
		{
			this.InitializeComponent();

			base.DataContext = RepositorySettingsViewModel.Current;
		}

		/// <summary>
		/// Hides the base DataContext behind a typed view; it yields null if the context is
		/// anything other than the settings view model.
		/// </summary>
		private RepositorySettingsViewModel DataContext
		{
			// ReSharper disable once PossiblyMistakenUseOfParamsMethod
			get { return (base.DataContext as RepositorySettingsViewModel); }
		}

		private RepositorySettingsViewModel ViewModel
		{
			get { return this.DataContext; }
		}

		private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try {
				// ReSharper disable once PossiblyMistakenUseOfParamsMethod
				Prompt.ShowWaitPointer();

				// ReSharper disable once PossiblyMistakenUseOfParamsMethod
				string serverPath = new QuabeNix.Dialogs.BrowseFolderDialog("Select Repository Path").Select(this.ViewModel.ExpandedPath);
				// A null result leaves the stored path unchanged; any failure is reported to the
				// user as a warning.
				if (serverPath != null) {
					// ReSharper disable once PossiblyMistakenUseOfParamsMethod
					// ReSharper disable once AssignNullToNotNullAttribute
					this.ViewModel.Path = FileSystem.PathToUnc(serverPath, false);
				}
			}
			catch (Exception x) {
				Prompt.Warning(x);
			}
		}

		private void OpenInExplorer_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;

			// The command stays disabled until the control is loaded; an exception while reading
			// the path is logged and also leaves it disabled.
			if (!this.IsLoaded)
				return;

			try {
				// ReSharper disable once AssignNullToNotNullAttribute
				e.CanExecute = this.DataContext.ExpandedPath.IsNotEmpty();
			}
			catch (Exception x) {
				Log.Current.Debug(x);
				e.CanExecute = false;
			}
		}

		private void OpenInExplorer_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try {
				Prompt.ShowWaitPointer();

				string path = this.DataContext.ExpandedPath.AsString();

				// A missing folder is created and a settings test started; if it still does not
				// exist, the loop below walks up to the nearest existing ancestor, e.g.
				// \\srv\repo\a\b with only \\srv\repo present opens \\srv\repo.
				if (!Directory.Exists(path)) {
					FileSystem.CreateFullPath(path);
					this.ViewModel.StartTesting();
				}

				while (!Directory.Exists(path)) {
					string parent = Path.GetDirectoryName(path).AsString();
					// Stops when no parent remains or the parent equals the path, as at a root,
					// instead of looping forever.
					if (parent.IsEmpty() || (parent == path))
						throw new DirectoryNotFoundException("Repository directory not found " + this.DataContext.ActualPath);
					path = parent;
				}

				// ReSharper disable once PossiblyMistakenUseOfParamsMethod
				string explorerPath = Environment.ExpandEnvironmentVariables(@"%windir%\explorer.exe").AsString();
				// The path is quoted so that a folder name containing spaces reaches Explorer as a
				// single argument.
				Process.Start(explorerPath, "\"{0}\"".FormatWith(path));
			}
			catch (Exception x) {
				Prompt.Warning(x);
			}
		}

		public static void PromptMissing(int count = 0)
		{
			// Counts deferred retries: calls with count 0 to 20 go on, so at most 21 reschedules
			// happen before it gives up silently.
			if (count > 20)
				return;

			if (RepositorySettingsViewModel.Current.IsTesting) {
				// While a test runs, the check is deferred to application-idle priority with count
				// + 1 rather than blocking.
				QuaneVik.App.Current.Dispatcher.BeginInvoke(new Action<int>(PromptMissing), System.Windows.Threading.DispatcherPriority.ApplicationIdle, count + 1);
				return;
			}

			try {
				// Opens this panel when the setting has an error or no path; exceptions here are
				// only logged at debug level.
				if (RepositorySettingsViewModel.Current.Error.IsNotEmpty || RepositorySettingsViewModel.Current.Path.IsEmpty())
					PreferencesWindow.ShowPanel(typeof(RepositorySettingsViewModel), null);
			}
			catch (Exception x) {
				Log.Current.Debug(x);
			}
		}
	}
}
