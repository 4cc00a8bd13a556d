using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of an auto-deploy package.</summary>
	public sealed class AutoDeployPackageViewModelNode : MainTreeNode<AutoDeployPackageViewModel>
	{
		/// <summary>Shows the item.</summary>
		public AutoDeployPackageViewModelNode([NotNull] AutoDeployPackageViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The AutoDeploy icon.</summary>
		public override string Icon => "AutoDeploy";

		/// <summary>"AutoDeployPackage:" and the item's key.</summary>
		public override string NodeKey => "AutoDeployPackage:" + ViewModel.Package.LibraryPackageId;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
