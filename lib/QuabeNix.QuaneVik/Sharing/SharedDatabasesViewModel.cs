using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The Shared Databases page: the system item, shown while shared databases are read, holding a node for each.</summary>
	public sealed class SharedDatabasesViewModel : IMainTreeNodeViewModel
	{
		SharedDatabasesViewModel()
		{
			Node = new SharedDatabasesViewModelNode(this);
		}

		/// <summary>The Shared Databases page.</summary>
		[NotNull]
		public static SharedDatabasesViewModel Current { get; } = new SharedDatabasesViewModel();

		/// <summary>The shared databases read.</summary>
		[NotNull]
		public WatchCollectionView<SharedDatabaseViewModel> SharedDatabases => SharedDatabaseViewModels.Current.AllSharedDatabases;

		/// <summary>The page's node in the main tree.</summary>
		[NotNull]
		public SharedDatabasesViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Shows a node for each shared database, and the page among the system items while there is one.</summary>
		internal void Update()
		{
			Node.Children.ResetWith(SharedDatabases.Select(item => item.Node));
			var items = AllSystemItemsViewModel.Current.RootSystemItems;
			if (SharedDatabases.Any() && !items.Contains(this))
			{
				items.Add(this);
			}
			else if (SharedDatabases.IsEmpty())
			{
				items.Remove(this);
			}
		}
	}
}
