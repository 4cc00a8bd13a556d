using System;
using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>A collection of computers in ZALVOTO Inventory, in the tree of collections.</summary>
	public sealed class ZALVOTOInventoryCollection
	{
		ZALVOTOInventoryCollection(int id, int? parentId, [NotNull] string name, [NotNull] string type, [NotNull] string path, [NotNull] List<ZALVOTOInventoryComputer> computers)
		{
			Id = id;
			ParentId = parentId;
			Name = name;
			Type = type;
			Path = path;
			Computers = computers;
		}

		/// <summary>The collection's id in ZALVOTO Inventory.</summary>
		public int Id { get; }

		/// <summary>The id of the collection that holds it; null at the root.</summary>
		public int? ParentId { get; }

		/// <summary>The collection's name.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>The kind of collection (e.g. StaticCollection, DynamicCollection, CollectionLibraryRoot), which names its icon.</summary>
		[NotNull]
		public string Type { get; }

		/// <summary>The names of the collections from the root down to this one, separated by '\'.</summary>
		[NotNull]
		public string Path { get; }

		/// <summary>The computers in the collection.</summary>
		[NotNull]
		public IReadOnlyList<ZALVOTOInventoryComputer> Computers { get; }

		/// <summary>Reads every collection of ZALVOTO Inventory's database; throws when it isn't installed.</summary>
		[NotNull]
		internal static List<ZALVOTOInventoryCollection> LoadAll()
		{
			var database = ZALVOTOInventoryInstallation.Current.OpenDatabase();
			var computers = database.Elements("Computer").ToDictionary(item => (int)item.Attribute("Id"), item => new ZALVOTOInventoryComputer((string)item.Attribute("Name"), (string)item.Attribute("HostName"), (string)item.Attribute("ScanUser")));
			return database.Descendants("Collection").Select(item => new ZALVOTOInventoryCollection(
				(int)item.Attribute("Id"),
				(int?)item.Parent?.Attribute("Id"),
				(string)item.Attribute("Name"),
				(string)item.Attribute("Type"),
				string.Join(@"\", item.AncestorsAndSelf("Collection").Reverse().Select(collection => (string)collection.Attribute("Name"))),
				((string)item.Attribute("Computers")).AsString().Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(id => computers[int.Parse(id)]).ToList())).ToList();
		}
	}
}
