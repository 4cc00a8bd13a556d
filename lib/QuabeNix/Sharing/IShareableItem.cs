namespace QuabeNix.Sharing
{
	/// <summary>An item (package, folder) that can be shared with other consoles, which read it from this console's database.</summary>
	public interface IShareableItem
	{
		/// <summary>Whether the item is shared: true or false, or null for as the folder holding it is.</summary>
		bool? CanShare { get; set; }

		/// <summary>Whether the item can be shared: it is saved and of this console.</summary>
		bool AllowSharing { get; }
	}
}
