using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of the All Deployments page in the main tree.</summary>
	public sealed class AllDeploymentsViewModelNode : MainTreeNode<AllDeploymentsViewModel>
	{
		/// <summary>Shows the page.</summary>
		public AllDeploymentsViewModelNode([NotNull] AllDeploymentsViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"All Deployments".</summary>
		public override string Title => "All Deployments";

		/// <summary>The deployment icon.</summary>
		public override string Icon => "Deployment";

		/// <summary>"AllDeployments".</summary>
		public override string NodeKey => "AllDeployments";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -90, true);
		}
	}
}
