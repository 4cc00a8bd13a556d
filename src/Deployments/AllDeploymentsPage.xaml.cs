using System;
using System.Collections.Generic;
using System.Windows;
using QuabeNix;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik;

namespace QuabeNix.QuaneVik.Deployments
{
	/// <summary>
	/// Interaction logic for AllDeploymentsPage.xaml
	/// </summary>
	[PublicAPI]
	[PageControl(typeof (AllDeploymentsViewModel))]
	internal sealed partial class AllDeploymentsPage:IReportSourceProvider
	{
		/// <summary>
		/// Invoked when a deployment should be selected in the AllDeploymentsPage.
		/// </summary>
		[NotNull]
		public static NotifySubscriber<DeploymentViewModel> GotoDeployment
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _gotoDeployment.Subscriber;
			}
		}

		/// <summary>
		/// Intializes a new instance of <see cref="AllDeploymentsPage"/>
		/// </summary>
		public AllDeploymentsPage()
		{
			InitializeComponent();
			// Every instance subscribes to the shared static publisher, so one publish selects the
			// deployment in each created page.
			GotoDeployment.Subscribe(GotoDeploymentOnPublished);
		}

		/// <summary>
		/// The data context for this window,
		/// the <see cref="AllDeploymentsViewModel"/> for the <see cref="AllDeploymentsPage"/>.
		/// </summary>
		private AllDeploymentsViewModel DataContext
		{
			get
			{
				// Null when the data context is not an AllDeploymentsViewModel.
				return base.DataContext as AllDeploymentsViewModel;
			}
		}

		/// <summary>
		/// Selects and shows a <see cref="DeploymentViewModel"/> in the <see cref="DeploymentList"/>.
		/// </summary>
		/// <param name="deployment">The deployment to display.</param>
		private void GotoDeploymentOnPublished(DeploymentViewModel deployment)
		{
			if (IsLoaded)
			{
				List.SelectedDeployment = deployment;
				return;
			}

			// Declared null first so the lambda can refer to itself when it unsubscribes.
			RoutedEventHandler onLoaded = null;
			onLoaded = (sender, args) =>
			{
				// Runs once; several publishes before loading each queue a handler, and they run
				// in order, so the last deployment stays selected.
				Loaded -= onLoaded;
				List.SelectedDeployment = deployment;
			};
			Loaded += onLoaded;
		}

		/// <summary>
		/// Handles the event where the <see cref="AllDeploymentsViewModel.OnGotoAllDeploymentsPage" /> command is executed.
		/// <para>Listeners : <see cref="AllDeploymentsPage" />.</para>
		/// <para>Returns : Nothing.</para>
		/// </summary>
		private static void OnGotoAllDeploymentsPageOnPublished()
		{
			App.MainWindow.GotoNode(AllDeploymentsViewModel.Current.Node);
		}

		/// <summary>
		/// Handles the event where the <see cref="AllDeploymentsViewModel.OnGotoAllDeploymentsPageDeployment" /> command is executed.
		/// <para>Listeners : <see cref="AllDeploymentsPage" />.</para>
		/// <para>Returns : Nothing.</para>
		/// </summary>
		/// <param name="deployment">A <see cref="DeploymentViewModel"/>.</param>
		private static void OnGotoAllDeploymentsPageDeploymentOnPublished(DeploymentViewModel deployment)
		{
			// Navigates first so the page exists before the publish selects the deployment in it.
			App.MainWindow.GotoNode(AllDeploymentsViewModel.Current.Node);
			_gotoDeployment.Publish(deployment);
		}

		/// <summary>
		/// Selects and goto the given deployment.
		/// Does not set the CurrentPage though.
		/// You must do do that explicitly
		/// or call any deployment viewmodel command that implicitly does it.
		/// </summary>
		/// <param name="deployment"></param>
		public void ShowDeployment(DeploymentViewModel deployment)
		{
			List.SelectedDeployment = deployment;
		}

		/// <summary>
		/// Initializer for ViewModel events in <see cref="AllDeploymentsPage"/> class.
		/// </summary>
		[ViewModelEventInitializer]
		private static void ViewModelEventInitializer()
		{
			// Called once at start by ViewModelService.InitializeEventListeners because of the
			// attribute; the handlers are static, so there is nothing to unsubscribe per page.
			AllDeploymentsViewModel.CommandHandlers.OnGotoAllDeploymentsPage.Published += OnGotoAllDeploymentsPageOnPublished;
			AllDeploymentsViewModel.CommandHandlers.OnGotoAllDeploymentsPageDeployment.Published += OnGotoAllDeploymentsPageDeploymentOnPublished;
		}

		#region IPrintSourceProvider Members

		bool IPrintSourceProviderBase.CanPrint
		{
			get
			{
				// The page itself never prints.
				return false;
			}
		}

		IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
		{
			get
			{
				return PrintableControl.EmptyPrintSources;
			}
		}

		#endregion

		#region IReportSourceProvider Members

		IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
		{
			get
			{
				// Reports come only from the deployment list.
				return new[] { List };
			}
		}

		#endregion

		/// <summary>
		/// Invoker for the <see cref="GotoDeployment" /> publisher.
		/// </summary>
		[NotNull] private static readonly NotifyPublisher<DeploymentViewModel> _gotoDeployment = new NotifyPublisher<DeploymentViewModel>();
	}
}
