using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik.Sharing
{
	/// <summary>The node of the Shared Databases page in the main tree; its children are the shared databases.</summary>
	public sealed class SharedDatabasesViewModelNode : MainTreeNode<SharedDatabasesViewModel>
	{
		/// <summary>Shows the page.</summary>
		public SharedDatabasesViewModelNode([NotNull] SharedDatabasesViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Shared Databases".</summary>
		public override string Title => "Shared Databases";

		/// <summary>The shared databases icon.</summary>
		public override string Icon => "SharedDatabases";

		/// <summary>"SharedDatabases".</summary>
		public override string NodeKey => "SharedDatabases";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -60, true);
		}
	}
}
