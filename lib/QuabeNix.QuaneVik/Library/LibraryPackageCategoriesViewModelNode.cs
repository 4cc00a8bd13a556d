using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The node of the package library's categories; its children are the categories.</summary>
	public sealed class LibraryPackageCategoriesViewModelNode : MainTreeNode<LibraryPackageCategoriesViewModel>
	{
		/// <summary>Shows the item.</summary>
		public LibraryPackageCategoriesViewModelNode([NotNull] LibraryPackageCategoriesViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Categories".</summary>
		public override string Title => "Categories";

		/// <summary>The Library icon.</summary>
		public override string Icon => "Library";

		/// <summary>"LibraryCategories".</summary>
		public override string NodeKey => "LibraryCategories";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 1, true);
		}
	}
}
