namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>A ZALVOTO Inventory computer as lists show it.</summary>
	public sealed class ComputerViewModel
	{
		/// <summary>Shows the computer.</summary>
		public ComputerViewModel([NotNull] ZALVOTOInventoryComputer model)
		{
			Model = model;
		}

		/// <summary>The computer.</summary>
		[NotNull]
		public ZALVOTOInventoryComputer Model { get; }

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name => Model.Name;
	}
}
