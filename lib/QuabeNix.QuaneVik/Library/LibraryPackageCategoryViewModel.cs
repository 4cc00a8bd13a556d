using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>A category of the package library, with its packages.</summary>
	public sealed class LibraryPackageCategoryViewModel : IMainTreeNodeViewModel
	{
		[NotNull]
		readonly ViewModelCollection<LibraryPackageViewModel> _packages = new ViewModelCollection<LibraryPackageViewModel>();

		/// <summary>Creates the category of the name, without packages.</summary>
		internal LibraryPackageCategoryViewModel([NotNull] string name)
		{
			Name = name;
			Node = new LibraryPackageCategoryViewModelNode(this);
		}

		/// <summary>The category's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>The category's packages.</summary>
		[NotNull]
		public WatchCollectionView<LibraryPackageViewModel> Packages => _packages.View;

		/// <summary>The category's node in the main tree.</summary>
		[NotNull]
		public LibraryPackageCategoryViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Makes <see cref="Packages"/> hold the packages.</summary>
		internal void SetPackages([NotNull] IEnumerable<LibraryPackageViewModel> packages)
		{
			var list = packages.ToList();
			_packages.RemoveWhere(item => !list.Contains(item));
			_packages.AddItems(list.Where(item => !_packages.Contains(item)).ToList());
		}
	}
}
