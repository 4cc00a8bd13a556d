using System;
using System.Linq;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The sharing preferences as edited: whether other consoles' shared items are shown, and their database files, one a line.</summary>
	public sealed class SharingSettingsViewModel : NotifyObject, IPreferencesViewModel
	{
		bool _isImportEnabled;

		[NotNull]
		string _importFileNames = string.Empty;

		SharingSettingsViewModel()
		{
		}

		/// <summary>The sharing preferences.</summary>
		[NotNull]
		public static SharingSettingsViewModel Current { get; } = new SharingSettingsViewModel();

		/// <summary>Whether the packages and deployments other consoles share are shown.</summary>
		public bool IsImportEnabled
		{
			get => _isImportEnabled;
			set
			{
				_isImportEnabled = value;
				NotifyPropertyChanged(nameof(IsImportEnabled));
			}
		}

		/// <summary>The other consoles' database files, one a line.</summary>
		[NotNull]
		public string ImportFileNames
		{
			get => _importFileNames;
			set
			{
				_importFileNames = value;
				NotifyPropertyChanged(nameof(ImportFileNames));
			}
		}

		/// <summary>Whether the preferences differ from the saved settings.</summary>
		public bool IsChanged => IsImportEnabled != SharingSettings.Current.IsImportEnabled || ImportFileNames != SavedImportFileNames;

		/// <summary>
		/// Joined with newlines so that IsChanged compares like with like against the text shown
		/// for editing.
		/// </summary>
		[NotNull]
		static string SavedImportFileNames => string.Join(Environment.NewLine, SharingSettings.Current.ImportFileNames);

		/// <summary>Saves the settings and reads the shared databases they name anew.</summary>
		public void AcceptChanges()
		{
			var settings = SharingSettings.Current;
			settings.IsImportEnabled = IsImportEnabled;
			// Splits on both CR and LF, so either line ending works, and drops blank or
			// whitespace-only lines. For example, " a.db\r\n\r\n b.db " gives ["a.db", "b.db"].
			settings.ImportFileNames = ImportFileNames.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).Where(item => item.IsNotEmpty()).ToList();
			// The full refresh is requested before the shared databases are loaded again.
			settings.RequestFullRefresh = true;
			SharedDatabaseViewModels.Current.Load();
			// Shows the normalised saved text, so the editor reads as unchanged after saving.
			RejectChanges();
		}

		/// <summary>Shows the saved settings again.</summary>
		public void RejectChanges()
		{
			IsImportEnabled = SharingSettings.Current.IsImportEnabled;
			ImportFileNames = SavedImportFileNames;
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			// Each time the app loads, the preferences show the saved settings.
			AppViewModel.Current.Loading.Subscribe(Current.RejectChanges);
		}
	}
}
