using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of the Auto Deploy system item of the main tree; its children are the auto-deploy packages.</summary>
	public sealed class AutoDeployPackageSystemItemViewModelNode : MainTreeNode<AutoDeployPackageSystemItemViewModel>
	{
		/// <summary>Shows the item.</summary>
		public AutoDeployPackageSystemItemViewModelNode([NotNull] AutoDeployPackageSystemItemViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Auto Deploy".</summary>
		public override string Title => "Auto Deploy";

		/// <summary>The AutoDeploy icon.</summary>
		public override string Icon => "AutoDeploy";

		/// <summary>"AutoDeploy".</summary>
		public override string NodeKey => "AutoDeploy";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -65, true);
		}
	}
}
