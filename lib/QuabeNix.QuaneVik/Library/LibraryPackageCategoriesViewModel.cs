using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The categories of the package library's packages, each a child of its node.</summary>
	public sealed class LibraryPackageCategoriesViewModel : IMainTreeNodeViewModel
	{
		[NotNull]
		readonly ViewModelCollection<LibraryPackageCategoryViewModel> _categories = new ViewModelCollection<LibraryPackageCategoryViewModel>();

		/// <summary>Creates the list, without categories.</summary>
		internal LibraryPackageCategoriesViewModel()
		{
			Node = new LibraryPackageCategoriesViewModelNode(this);
		}

		/// <summary>The categories.</summary>
		[NotNull]
		public WatchCollectionView<LibraryPackageCategoryViewModel> Categories => _categories.View;

		/// <summary>The node of the categories in the main tree.</summary>
		[NotNull]
		public LibraryPackageCategoriesViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Makes the categories those of the packages, keeping the categories that remain.</summary>
		internal void Load([NotNull] IEnumerable<LibraryPackageViewModel> packages)
		{
			var groups = packages.GroupBy(item => item.Category).ToList();
			foreach (var gone in _categories.Where(item => groups.All(group => group.Key != item.Name)).ToList())
			{
				_categories.Remove(gone);
				Node.Children.Remove(gone.Node);
			}
			foreach (var group in groups)
			{
				var category = _categories.FirstOrDefault(item => item.Name == group.Key);
				if (category == null)
				{
					category = new LibraryPackageCategoryViewModel(group.Key);
					_categories.Add(category);
					Node.Children.Add(category.Node);
				}
				category.SetPackages(group);
			}
		}
	}
}
