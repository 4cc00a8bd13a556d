using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;
using QuabeNix.QuaneVik.Packages;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The Deployments page of a shared database: the deployments of its shared packages, read-only.</summary>
	public sealed class SharedDatabaseDeploymentsViewModel : IMainTreeNodeViewModel
	{
		[NotNull]
		readonly ViewModelCollection<DeploymentViewModel> _deployments = new ViewModelCollection<DeploymentViewModel>();

		/// <summary>Shows the shared database's deployments.</summary>
		internal SharedDatabaseDeploymentsViewModel([NotNull] SharedDatabaseViewModel sharedDatabase)
		{
			SharedDatabase = sharedDatabase;
			Node = new SharedDatabaseDeploymentsViewModelNode(this);
		}

		/// <summary>The shared database.</summary>
		[NotNull]
		public SharedDatabaseViewModel SharedDatabase { get; }

		/// <summary>The deployments of the shared packages.</summary>
		[NotNull]
		public WatchCollectionView<DeploymentViewModel> Deployments => _deployments.View;

		/// <summary>The page's node in the main tree, under the shared database's.</summary>
		[NotNull]
		public SharedDatabaseDeploymentsViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>The deployments of the shared package.</summary>
		[NotNull]
		internal WatchCollectionView<DeploymentViewModel> GetPackageDeployments([CanBeNull] PackageId packageId)
		{
			var deployments = new ViewModelCollection<DeploymentViewModel>();
			deployments.AddItems(_deployments.Where(item => item.PackageId == packageId));
			return deployments.View;
		}

		/// <summary>Shows the deployments of the shared database as read again.</summary>
		internal void Reset([NotNull] SharedDatabase model)
		{
			_deployments.ResetWith(model.Deployments.Select(item => new DeploymentViewModel(item, null)));
		}
	}
}
