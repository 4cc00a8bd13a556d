using System.Collections.Generic;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The database page: the database file and its backups, and a command that backs it up now.</summary>
	public sealed class DatabaseSettingsViewModel : NotifyObject
	{
		DatabaseSettingsViewModel()
		{
			Backup = new ViewModelCommand(parameter =>
			{
				DatabaseManager.Current.Backup();
				NotifyPropertyChanged(nameof(BackupFileNames));
			});
		}

		/// <summary>The database settings.</summary>
		[NotNull]
		public static DatabaseSettingsViewModel Current { get; } = new DatabaseSettingsViewModel();

		/// <summary>The database file.</summary>
		[NotNull]
		public string FileName => DatabaseManager.Current.FileName;

		/// <summary>The backups of the database, newest first.</summary>
		[NotNull]
		public IEnumerable<string> BackupFileNames => DatabaseManager.Current.BackupFileNames;

		/// <summary>Backs the database up to a new file in its backup folder.</summary>
		[NotNull]
		public ViewModelCommand Backup { get; }
	}
}
