using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of a vendor of the package library.</summary>
	public sealed class LibraryPackageVendorViewModelNode : MainTreeNode<LibraryPackageVendorViewModel>
	{
		/// <summary>Shows the item.</summary>
		public LibraryPackageVendorViewModelNode([NotNull] LibraryPackageVendorViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The Library icon.</summary>
		public override string Icon => "Library";

		/// <summary>"LibraryVendor:" and the item's key.</summary>
		public override string NodeKey => "LibraryVendor:" + ViewModel.Name;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
