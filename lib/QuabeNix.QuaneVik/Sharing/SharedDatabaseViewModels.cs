using System;
using System.IO;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.Diagnostics;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The shared databases that the sharing settings name, read on each reload (again only when their file changed, unless a full refresh is requested).</summary>
	public sealed class SharedDatabaseViewModels
	{
		[NotNull]
		readonly ViewModelCollection<SharedDatabaseViewModel> _allSharedDatabases = new ViewModelCollection<SharedDatabaseViewModel>();

		[CanBeNull]
		string _databaseFileName;

		SharedDatabaseViewModels()
		{
		}

		/// <summary>The shared databases.</summary>
		[NotNull]
		public static SharedDatabaseViewModels Current { get; } = new SharedDatabaseViewModels();

		/// <summary>The shared databases read.</summary>
		[NotNull]
		public WatchCollectionView<SharedDatabaseViewModel> AllSharedDatabases => _allSharedDatabases.View;

		/// <summary>Returns the shared database of the id, or null.</summary>
		[CanBeNull]
		public SharedDatabaseViewModel Get([CanBeNull] SharedDatabaseId id)
		{
			return id == null ? null : _allSharedDatabases.FirstOrDefault(item => item.Id == id);
		}

		/// <summary>Reads the database files that the sharing settings name when import is enabled; a file that can't be read is left out and logged.</summary>
		public void Load()
		{
			var settings = SharingSettings.Current;
			if (_databaseFileName != DatabaseManager.Current.FileName)
			{
				_allSharedDatabases.Clear();
				_databaseFileName = DatabaseManager.Current.FileName;
			}
			var fileNames = settings.IsImportEnabled ? settings.ImportFileNames : new string[0];
			_allSharedDatabases.RemoveWhere(item => !fileNames.Contains(item.Model.FileName, StringComparer.OrdinalIgnoreCase));
			foreach (var fileName in fileNames)
			{
				var shared = _allSharedDatabases.FirstOrDefault(item => item.Model.FileName.EqualsIgnoreCase(fileName));
				if (shared != null && !settings.RequestFullRefresh && shared.Model.LastWriteTime == File.GetLastWriteTimeUtc(fileName))
				{
					continue;
				}
				try
				{
					var model = SharedDatabase.Read(fileName);
					if (shared == null)
					{
						_allSharedDatabases.Add(SharedDatabaseViewModel.Create(model));
					}
					else
					{
						shared.Reset(model);
					}
				}
				catch (Exception x)
				{
					Log.Current.Warning(x);
				}
			}
			settings.RequestFullRefresh = false;
			SharedDatabasesViewModel.Current.Update();
		}

		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AppViewModel.Current.Loading.Subscribe(Current.Load);
		}
	}
}
