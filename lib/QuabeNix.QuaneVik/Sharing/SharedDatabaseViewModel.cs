using System.Linq;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The view model of a shared database: the folders and packages it shares, shown read-only beside this console's own.</summary>
	public sealed class SharedDatabaseViewModel : NotifyObject, IMainTreeNodeViewModel
	{
		SharedDatabaseViewModel([NotNull] SharedDatabase model)
		{
			Model = model;
			Node = new SharedDatabaseViewModelNode(this);
			Deployments = new SharedDatabaseDeploymentsViewModel(this);
			Reset(model);
		}

		/// <summary>The shared database as last read.</summary>
		[NotNull]
		public SharedDatabase Model { get; private set; }

		/// <summary>The shared database's id.</summary>
		[NotNull]
		public SharedDatabaseId Id => Model.Id;

		/// <summary>The shared database's file.</summary>
		[NotNull]
		public string Name => Model.FileName;

		/// <summary>The shared packages.</summary>
		[NotNull]
		public ViewModelList<PackageViewModel> Packages { get; } = new ViewModelList<PackageViewModel>();

		/// <summary>The Deployments page of the shared database.</summary>
		[NotNull]
		public SharedDatabaseDeploymentsViewModel Deployments { get; }

		/// <summary>The shared database's node in the main tree: its Deployments page, shared folders and packages.</summary>
		[NotNull]
		public SharedDatabaseViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Returns the view model of the shared database of the id, or null for none.</summary>
		[CanBeNull]
		public static SharedDatabaseViewModel Get([CanBeNull] SharedDatabaseId id)
		{
			return SharedDatabaseViewModels.Current.Get(id);
		}

		/// <summary>Reads the shared database.</summary>
		[NotNull]
		internal static SharedDatabaseViewModel Create([NotNull] SharedDatabase model)
		{
			return new SharedDatabaseViewModel(model);
		}

		/// <summary>Shows the shared database as read again: its deployments, folders and packages, each under its shared folder or at the top.</summary>
		internal void Reset([NotNull] SharedDatabase model)
		{
			Model = model;
			// Every folder view model is made before any is placed, so a folder can go under its
			// parent whatever order the folders come in. Duplicate folder ids make ToDictionary
			// throw.
			var folders = model.Folders.ToDictionary(item => Assert.NotNull(item.Id), item => new FolderViewModel(item));
			var packages = model.Packages.Select(item => new PackageViewModel(item)).ToList();
			// An item whose folder id is null, or names no folder of this shared database, goes
			// directly under the database's node.
			MainTreeNode ParentNode(FolderId folderId) => (folderId == null ? null : folders.GetValue(folderId))?.Node ?? (MainTreeNode)Node;
			// The children are rebuilt from scratch on every reset, with the Deployments page
			// always first.
			Node.Children.Clear();
			Node.Children.Add(Deployments.Node);
			Deployments.Reset(model);
			folders.Values.ToList().ForEach(item => ParentNode(item.ParentId).Children.Add(item.Node));
			packages.ForEach(item => ParentNode(item.FolderId).Children.Add(item.Node));
			Packages.ResetWith(packages);
			NotifyAllPropertiesChanged();
		}
	}
}
