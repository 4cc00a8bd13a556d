using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The node of the All Schedules page in the main tree.</summary>
	public sealed class AllSchedulesViewModelNode : MainTreeNode<AllSchedulesViewModel>
	{
		/// <summary>Shows the page.</summary>
		public AllSchedulesViewModelNode([NotNull] AllSchedulesViewModel viewModel)
			: base(viewModel)
		{
		}

		/// <summary>"Schedules".</summary>
		public override string Title => "Schedules";

		/// <summary>The schedule icon.</summary>
		public override string Icon => "Schedule";

		/// <summary>"AllSchedules".</summary>
		public override string NodeKey => "AllSchedules";

		/// <inheritdoc />
		protected override MainTreeNodeDisplaySettings CreateDisplaySettings()
		{
			return new TreeNodeDisplaySettings(this, -80, true);
		}
	}
}
