using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of a category of the package library.</summary>
	public sealed class LibraryPackageCategoryViewModelNode : MainTreeNode<LibraryPackageCategoryViewModel>
	{
		/// <summary>Shows the item.</summary>
		public LibraryPackageCategoryViewModelNode([NotNull] LibraryPackageCategoryViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The name.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The Library icon.</summary>
		public override string Icon => "Library";

		/// <summary>"LibraryCategory:" and the item's key.</summary>
		public override string NodeKey => "LibraryCategory:" + ViewModel.Name;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
