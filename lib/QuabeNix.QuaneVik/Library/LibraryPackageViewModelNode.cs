using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of a package of the package library, as trees that choose packages show it.</summary>
	public sealed class LibraryPackageViewModelNode : MainTreeNode<LibraryPackageViewModel>
	{
		/// <summary>Shows the item.</summary>
		public LibraryPackageViewModelNode([NotNull] LibraryPackageViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The Library icon.</summary>
		public override string Icon => "Library";

		/// <summary>"LibraryPackage:" and the item's key.</summary>
		public override string NodeKey => "LibraryPackage:" + ViewModel.PackageId;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
