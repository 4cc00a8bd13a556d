using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// The program's view model: <see cref="Reload"/> reads every domain's view models from the database. Folders, packages and
	/// target lists are read first; then <see cref="Loading"/> is published, and each other domain reads its own (subscribing in a
	/// [ViewModelEventInitializer] method).
	/// </summary>
	public sealed class AppViewModel : NotifyObject
	{
		[NotNull]
		readonly NotifyPublisher _loading = new NotifyPublisher();

		[NotNull]
		readonly NotifyPublisher _unloading = new NotifyPublisher();

		[CanBeNull]
		DatabaseManager _loadedDatabase;

		AppViewModel()
		{
			Reload = new ViewModelCommand(parameter => ReloadViewModels());
		}

		/// <summary>The program's view model.</summary>
		[NotNull]
		public static AppViewModel Current { get; } = new AppViewModel();

		/// <summary>Reads the view models from the database: those read before are updated, or read anew when the database is another one.</summary>
		[NotNull]
		public ViewModelCommand Reload { get; }

		/// <summary>Published during a reload once folders, packages and target lists are read: each other domain reads its view models.</summary>
		[NotNull]
		public NotifySubscriber Loading => _loading.Subscriber;

		/// <summary>Published when a reload starts, before anything is read.</summary>
		[NotNull]
		public NotifySubscriber Unloading => _unloading.Subscriber;

		/// <summary>Whether a reload is running.</summary>
		public bool IsReloading { get; private set; }

		/// <summary>Whether the view models have been read and no reload is running.</summary>
		public bool Loaded { get; private set; }

		void ReloadViewModels()
		{
			IsReloading = true;
			Loaded = false;
			try
			{
				_unloading.Publish();
				var database = DatabaseManager.Current;
				var fresh = database.FileName != _loadedDatabase?.FileName;
				FolderViewModel.Load(fresh);
				PackageViewModel.Load(fresh);
				TargetListViewModel.Load(fresh);
				_loadedDatabase = database;
				_loading.Publish();
				Loaded = true;
			}
			finally
			{
				IsReloading = false;
			}
		}
	}
}
