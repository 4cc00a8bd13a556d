namespace QuabeNix.QuaneVik
{
	/// <summary>What can be done with a deployment.</summary>
	public sealed class DeploymentViewModelCommands
	{
		/// <summary>Acts on the deployment.</summary>
		internal DeploymentViewModelCommands([NotNull] DeploymentViewModel deployment)
		{
			GotoPage = new ViewModelCommand(parameter => DeploymentViewModel.CommandHandlers.GotoPage(deployment), parameter => deployment.Id != null);
		}

		/// <summary>Shows the saved deployment on its package's page, with its schedule when one started it.</summary>
		[NotNull]
		public ViewModelCommand GotoPage { get; }
	}
}
