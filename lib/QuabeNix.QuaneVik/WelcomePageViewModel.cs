using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The welcome page: the system item shown when nothing else is selected.</summary>
	public sealed class WelcomePageViewModel : IMainTreeNodeViewModel
	{
		WelcomePageViewModel()
		{
			Node = new WelcomePageViewModelNode(this);
		}

		/// <summary>The welcome page.</summary>
		[NotNull]
		public static WelcomePageViewModel Current { get; } = new WelcomePageViewModel();

		/// <summary>The welcome page's node in the main tree.</summary>
		[NotNull]
		public WelcomePageViewModelNode Node { get; }

		MainTreeNode IMainTreeNodeViewModel.Node => Node;
	}
}
