using QuabeNix.Containers;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The Auto Deploy system item of the main tree: the library packages that schedules auto-deploy, and the versions waiting for approval.</summary>
	public sealed class AutoDeployPackageSystemItemViewModel : IMainTreeNodeViewModel
	{
		AutoDeployPackageSystemItemViewModel()
		{
			Node = new AutoDeployPackageSystemItemViewModelNode(this);
		}

		/// <summary>The Auto Deploy system item.</summary>
		[NotNull]
		public static AutoDeployPackageSystemItemViewModel Current { get; } = new AutoDeployPackageSystemItemViewModel();

		/// <summary>The item's node in the main tree.</summary>
		[NotNull]
		public AutoDeployPackageSystemItemViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>The auto-deploy packages.</summary>
		[NotNull]
		public WatchCollectionView<AutoDeployPackageViewModel> AllAutoDeployPackages => AutoDeployPackageViewModel.All;

		/// <summary>The versions waiting for approval.</summary>
		[NotNull]
		public AutoDeployApprovalsViewModel Approvals => AutoDeployApprovalsViewModel.Current;
	}
}
