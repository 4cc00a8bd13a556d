using System.Collections.Generic;
using System.Linq;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>An item of ZALVOTO Inventory's tree of collections, shown as a tree node.</summary>
	public abstract class ZALVOTOInventoryNodeViewModel
	{
		/// <summary>The item's node.</summary>
		[NotNull]
		public abstract MainTreeNode Node { get; }

		/// <summary>Reads every collection of ZALVOTO Inventory, each node under the node of the collection that holds it.</summary>
		[NotNull]
		public static IEnumerable<ZALVOTOInventoryNodeViewModel> OpenAll()
		{
			var collections = ZALVOTOInventoryCollection.LoadAll().Select(item => new ZALVOTOInventoryCollectionViewModel(item)).ToList();
			var byId = collections.ToDictionary(item => item.Model.Id);
			foreach (var collection in collections.Where(item => item.Model.ParentId != null))
			{
				byId[collection.Model.ParentId.Value].Node.Children.Add(collection.Node);
			}
			return collections;
		}
	}
}
