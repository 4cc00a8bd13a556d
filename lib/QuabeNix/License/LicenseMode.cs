namespace QuabeNix.License
{
	/// <summary>What the product's licence allows.</summary>
	public enum LicenseMode
	{
		/// <summary>No licence: the free features only.</summary>
		Free,

		/// <summary>A Pro licence.</summary>
		Pro,

		/// <summary>An Enterprise licence.</summary>
		Enterprise
	}
}
