using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Integration.ZALVOTOInventory
{
	/// <summary>The node of a ZALVOTO Inventory collection: read-only, with the icon of its kind.</summary>
	public sealed class ZALVOTOInventoryCollectionViewModelNode : MainTreeNode<ZALVOTOInventoryCollectionViewModel>
	{
		/// <summary>Shows the collection.</summary>
		public ZALVOTOInventoryCollectionViewModelNode([NotNull] ZALVOTOInventoryCollectionViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The collection's name.</summary>
		public override string Title => ViewModel.Model.Name;

		/// <summary>"ZALVOTOInventory-Icon-" and the kind of collection.</summary>
		public override string Icon => "ZALVOTOInventory-Icon-" + ViewModel.Type;

		/// <summary>"ZALVOTOInventoryCollection:" and the collection's id.</summary>
		public override string NodeKey => "ZALVOTOInventoryCollection:" + ViewModel.Model.Id;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
