using System.Collections.Generic;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The view model of a shared database whose items the console shows, read-only, beside its own.</summary>
	public sealed class SharedDatabaseViewModel : NotifyObject
	{
		[NotNull]
		static readonly Dictionary<SharedDatabaseId, SharedDatabaseViewModel> _sharedDatabases = new Dictionary<SharedDatabaseId, SharedDatabaseViewModel>();

		SharedDatabaseViewModel([NotNull] SharedDatabaseId id)
		{
			Id = id;
		}

		/// <summary>The shared database's id.</summary>
		[NotNull]
		public SharedDatabaseId Id { get; }

		/// <summary>Returns the view model of the shared database of the id (made on first use), or null for none.</summary>
		[CanBeNull]
		public static SharedDatabaseViewModel Get([CanBeNull] SharedDatabaseId id)
		{
			if (id == null)
			{
				return null;
			}
			if (!_sharedDatabases.TryGetValue(id, out var sharedDatabase))
			{
				sharedDatabase = new SharedDatabaseViewModel(id);
				_sharedDatabases[id] = sharedDatabase;
			}
			return sharedDatabase;
		}
	}
}
