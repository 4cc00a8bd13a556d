namespace QuabeNix.QuaneVik.Targets
{
	/// <summary>The view model of a link to a ZALVOTO Inventory collection in a list of targets.</summary>
	public sealed class TargetZALVOTOInventoryCollectionViewModel : TargetViewModel
	{
		/// <summary>Shows the link.</summary>
		public TargetZALVOTOInventoryCollectionViewModel([NotNull] TargetZALVOTOInventoryCollection model)
			: base(model)
		{
		}

		/// <summary>The collection's path.</summary>
		public override string Name => ((TargetZALVOTOInventoryCollection)Model).Path;
	}
}
