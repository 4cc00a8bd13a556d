using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The node of a shared database in the main tree; its children are the shared folders and packages.</summary>
	public sealed class SharedDatabaseViewModelNode : MainTreeNode<SharedDatabaseViewModel>
	{
		/// <summary>Shows the shared database.</summary>
		public SharedDatabaseViewModelNode([NotNull] SharedDatabaseViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>The shared database's file.</summary>
		public override string Title => ViewModel.Name;

		/// <summary>The shared database icon.</summary>
		public override string Icon => "SharedDatabase";

		/// <summary>"SharedDatabase:" and the shared database's id.</summary>
		public override string NodeKey => "SharedDatabase:" + ViewModel.Id;

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, 0, true);
		}
	}
}
