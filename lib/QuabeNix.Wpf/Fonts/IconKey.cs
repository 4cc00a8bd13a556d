namespace QuabeNix.Fonts
{
	/// <summary>Names an icon by the key of its image in the resources (e.g. "StockIcon-Folder").</summary>
	public sealed class IconKey
	{
		/// <summary>Names the icon by its resource key.</summary>
		public IconKey([NotNull] string key)
		{
			Key = key;
		}

		/// <summary>The resource key of the icon's image.</summary>
		[NotNull]
		public string Key { get; }

		/// <inheritdoc />
		public override string ToString()
		{
			return Key;
		}
	}
}
