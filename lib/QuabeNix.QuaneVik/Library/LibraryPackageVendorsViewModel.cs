using System.Collections.Generic;
using System.Linq;
using QuabeNix.Containers;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Library
{
	/// <summary>The vendors of the package library's packages, each a child of its node.</summary>
	public sealed class LibraryPackageVendorsViewModel : IMainTreeNodeViewModel
	{
		[NotNull]
		readonly ViewModelCollection<LibraryPackageVendorViewModel> _vendors = new ViewModelCollection<LibraryPackageVendorViewModel>();

		/// <summary>Creates the list, without vendors.</summary>
		internal LibraryPackageVendorsViewModel()
		{
			Node = new LibraryPackageVendorsViewModelNode(this);
		}

		/// <summary>The vendors.</summary>
		[NotNull]
		public WatchCollectionView<LibraryPackageVendorViewModel> Vendors => _vendors.View;

		/// <summary>The node of the vendors in the main tree.</summary>
		[NotNull]
		public LibraryPackageVendorsViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Makes the vendors those of the packages, keeping the vendors that remain.</summary>
		internal void Load([NotNull] IEnumerable<LibraryPackageViewModel> packages)
		{
			var groups = packages.GroupBy(item => item.Vendor).ToList();
			foreach (var gone in _vendors.Where(item => groups.All(group => group.Key != item.Name)).ToList())
			{
				_vendors.Remove(gone);
				Node.Children.Remove(gone.Node);
			}
			foreach (var group in groups)
			{
				var vendor = _vendors.FirstOrDefault(item => item.Name == group.Key);
				if (vendor == null)
				{
					vendor = new LibraryPackageVendorViewModel(group.Key);
					_vendors.Add(vendor);
					Node.Children.Add(vendor.Node);
				}
				vendor.SetPackages(group);
			}
		}
	}
}
