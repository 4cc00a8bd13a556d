namespace QuabeNix.QuaneVik
{
	/// <summary>The computers of a deployment, following it as the background service changes it.</summary>
	public sealed class DeploymentComputerViewModelCollection : ViewModelList<DeploymentComputerViewModel>
	{
		/// <summary>Follows the deployment's computers.</summary>
		public DeploymentComputerViewModelCollection([NotNull] DeploymentViewModel deployment)
		{
			Deployment = deployment;
			BindTo(deployment.Computers.View, item => item);
		}

		/// <summary>The deployment.</summary>
		[NotNull]
		public DeploymentViewModel Deployment { get; }
	}
}
