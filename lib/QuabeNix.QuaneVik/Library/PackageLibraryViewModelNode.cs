using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of the package library, a system item of the main tree; its children are the vendors and the categories.</summary>
	public sealed class PackageLibraryViewModelNode : MainTreeNode<PackageLibraryViewModel>
	{
		/// <summary>Shows the item.</summary>
		public PackageLibraryViewModelNode([NotNull] PackageLibraryViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Package Library".</summary>
		public override string Title => "Package Library";

		/// <summary>The Library icon.</summary>
		public override string Icon => "Library";

		/// <summary>"PackageLibrary".</summary>
		public override string NodeKey => "PackageLibrary";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -70, true);
		}
	}
}
