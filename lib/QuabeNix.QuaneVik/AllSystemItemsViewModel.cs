using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The system items shown at the root of the main tree (welcome page, all deployments, all schedules ...); each domain adds its own.</summary>
	public sealed class AllSystemItemsViewModel
	{
		AllSystemItemsViewModel()
		{
			RootSystemItems.Add(WelcomePageViewModel.Current);
		}

		/// <summary>The program's system items.</summary>
		[NotNull]
		public static AllSystemItemsViewModel Current { get; } = new AllSystemItemsViewModel();

		/// <summary>The system items at the root of the tree.</summary>
		[NotNull]
		public ViewModelList<IMainTreeNodeViewModel> RootSystemItems { get; } = new ViewModelList<IMainTreeNodeViewModel>();
	}
}
