namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Runs the steps of another package.</summary>
	public sealed class NestedPackageStep : PackageStep
	{
		/// <summary>Creates the step without a package chosen.</summary>
		public NestedPackageStep()
			: base("Nested Package")
		{
		}

		/// <summary>Creates the step that runs the package.</summary>
		public NestedPackageStep([CanBeNull] PackageId packageId)
			: this()
		{
			PackageId = packageId;
		}

		/// <summary>The package run; null until one is chosen.</summary>
		[CanBeNull]
		public PackageId PackageId { get; set; }
	}
}
