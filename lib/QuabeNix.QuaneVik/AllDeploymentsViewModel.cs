using QuabeNix.Containers;
using QuabeNix.MainTree;

namespace QuabeNix.QuaneVik
{
	/// <summary>The All Deployments system item: the page listing every deployment of this console.</summary>
	public sealed class AllDeploymentsViewModel : IMainTreeNodeViewModel
	{
		/// <summary>
		/// Private, so Current is the only instance.
		/// </summary>
		AllDeploymentsViewModel()
		{
			// The node is handed this item while the constructor is still running.
			Node = new AllDeploymentsViewModelNode(this);
		}

		/// <summary>The All Deployments item.</summary>
		[NotNull]
		public static AllDeploymentsViewModel Current { get; } = new AllDeploymentsViewModel();

		/// <summary>The item's node in the main tree.</summary>
		[NotNull]
		public AllDeploymentsViewModelNode Node { get; }

		/// <summary>
		/// Gives the main tree the typed node as its base type.
		/// </summary>
		MainTreeNode IMainTreeNodeViewModel.Node => Node;

		/// <summary>Every deployment of this console.</summary>
		[NotNull]
		public WatchCollectionView<DeploymentViewModel> Deployments => DeploymentViewModel.AllLocalDeployments;

		/// <summary>
		/// When view model events are set up, this item joins the root system items.
		/// </summary>
		[ViewModelEventInitializer]
		static void ViewModelEventInitializer()
		{
			AllSystemItemsViewModel.Current.RootSystemItems.Add(Current);
		}

		/// <summary>Asks the console to show the page, by publishing what it subscribes to.</summary>
		public static class CommandHandlers
		{
			[NotNull]
			static readonly NotifyPublisher _onGotoAllDeploymentsPage = new NotifyPublisher();

			[NotNull]
			static readonly NotifyPublisher<DeploymentViewModel> _onGotoAllDeploymentsPageDeployment = new NotifyPublisher<DeploymentViewModel>();

			/// <summary>Published to show the page.</summary>
			[NotNull]
			public static NotifySubscriber OnGotoAllDeploymentsPage => _onGotoAllDeploymentsPage.Subscriber;

			/// <summary>Published to show the page with the deployment selected.</summary>
			[NotNull]
			public static NotifySubscriber<DeploymentViewModel> OnGotoAllDeploymentsPageDeployment => _onGotoAllDeploymentsPageDeployment.Subscriber;

			/// <summary>Shows the page, with the deployment selected when one is given.</summary>
			public static void GotoAllDeploymentsPage([CanBeNull] DeploymentViewModel deployment)
			{
				// A null deployment publishes the event with no argument, so subscribers of the
				// deployment event never get null.
				if (deployment == null)
				{
					_onGotoAllDeploymentsPage.Publish();
				}
				else
				{
					_onGotoAllDeploymentsPageDeployment.Publish(deployment);
				}
			}
		}
	}
}
