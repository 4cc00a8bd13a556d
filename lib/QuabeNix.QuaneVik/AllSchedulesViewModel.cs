using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The All Schedules page: the system item listing every schedule.</summary>
	public sealed class AllSchedulesViewModel : IMainTreeNodeViewModel
	{
		AllSchedulesViewModel()
		{
			Node = new AllSchedulesViewModelNode(this);
		}

		/// <summary>The All Schedules page.</summary>
		[NotNull]
		public static AllSchedulesViewModel Current { get; } = new AllSchedulesViewModel();

		/// <summary>The page's node in the main tree.</summary>
		[NotNull]
		public AllSchedulesViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;
	}
}
