using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>A ZALVOTO Inventory collection in the tree of collections.</summary>
	public sealed class ZALVOTOInventoryCollectionViewModel : ZALVOTOInventoryNodeViewModel
	{
		[CanBeNull]
		ZALVOTOInventoryCollectionViewModelNode _node;

		/// <summary>Shows the collection.</summary>
		public ZALVOTOInventoryCollectionViewModel([NotNull] ZALVOTOInventoryCollection model)
		{
			Model = model;
		}

		/// <summary>The collection.</summary>
		[NotNull]
		public ZALVOTOInventoryCollection Model { get; }

		/// <summary>The kind of collection.</summary>
		[NotNull]
		public string Type => Model.Type;

		/// <summary>The computers in the collection.</summary>
		[NotNull]
		public IEnumerable<ComputerViewModel> Computers => Model.Computers.Select(item => new ComputerViewModel(item)).ToList();

		/// <summary>The collection's node.</summary>
		public override ZALVOTOInventoryCollectionViewModelNode Node => _node ??= new ZALVOTOInventoryCollectionViewModelNode(this);
	}
}
