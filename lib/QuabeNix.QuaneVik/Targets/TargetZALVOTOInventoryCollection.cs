using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.QuaneVik.Integration.ZALVOTOInventory;

namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>A link to a ZALVOTO Inventory collection: it stands for the computers in it each time it is used; two linking the same collection are equal.</summary>
	public sealed class TargetZALVOTOInventoryCollection : Target
	{
		TargetZALVOTOInventoryCollection()
		{
		}

		/// <summary>Links the collection of the path and id.</summary>
		public TargetZALVOTOInventoryCollection([NotNull] string path, int collectionId)
		{
			Path = path;
			CollectionId = collectionId;
		}

		/// <summary>The collection's path when it was linked.</summary>
		[NotNull]
		public string Path { get; set; } = string.Empty;

		/// <summary>The collection's id in ZALVOTO Inventory.</summary>
		public int CollectionId { get; set; }

		/// <summary>Returns the host names (else names) of the collection's computers in ZALVOTO Inventory now (none when it is gone); throws when ZALVOTO Inventory isn't installed.</summary>
		public override IEnumerable<string> GetComputerNames(DateTime date)
		{
			var collection = ZALVOTOInventoryCollection.LoadAll().FirstOrDefault(item => item.Id == CollectionId);
			return collection == null ? new string[0] : collection.Computers.Select(item => item.HostName.IfEmpty(item.Name)).ToList();
		}

		/// <summary>Tells whether the other links the same collection.</summary>
		public override bool Equals(object obj)
		{
			return obj is TargetZALVOTOInventoryCollection other && other.CollectionId == CollectionId;
		}

		/// <summary>Returns the collection's id.</summary>
		public override int GetHashCode()
		{
			return CollectionId;
		}
	}
}
