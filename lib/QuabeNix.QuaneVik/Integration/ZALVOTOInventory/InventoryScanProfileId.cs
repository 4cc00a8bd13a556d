using QuabeNix.Data;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>The id of a ZALVOTO Inventory scan profile.</summary>
	public sealed class InventoryScanProfileId : RowId
	{
		/// <summary>Holds the id.</summary>
		public InventoryScanProfileId(long value)
			: base(value)
		{
		}
	}
}
