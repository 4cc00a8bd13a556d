using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The node of a shared database's Deployments page in the main tree.</summary>
	public sealed class SharedDatabaseDeploymentsViewModelNode : MainTreeNode<SharedDatabaseDeploymentsViewModel>
	{
		/// <summary>Shows the page.</summary>
		public SharedDatabaseDeploymentsViewModelNode([NotNull] SharedDatabaseDeploymentsViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Deployments".</summary>
		public override string Title => "Deployments";

		/// <summary>The deployment icon.</summary>
		public override string Icon => "Deployment";

		/// <summary>"SharedDatabaseDeployments:" and the shared database's id.</summary>
		public override string NodeKey => "SharedDatabaseDeployments:" + ViewModel.SharedDatabase.Id;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -90, true);
		}
	}
}
