using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of the package library's vendors; its children are the vendors.</summary>
	public sealed class LibraryPackageVendorsViewModelNode : MainTreeNode<LibraryPackageVendorsViewModel>
	{
		/// <summary>Shows the item.</summary>
		public LibraryPackageVendorsViewModelNode([NotNull] LibraryPackageVendorsViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Vendors".</summary>
		public override string Title => "Vendors";

		/// <summary>The Library icon.</summary>
		public override string Icon => "Library";

		/// <summary>"LibraryVendors".</summary>
		public override string NodeKey => "LibraryVendors";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
