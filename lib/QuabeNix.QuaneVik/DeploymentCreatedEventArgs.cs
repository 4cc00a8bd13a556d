using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>Tells that a deployment has been saved with its computers.</summary>
	public sealed class DeploymentCreatedEventArgs : EventArgs
	{
		/// <summary>Holds the deployment.</summary>
		public DeploymentCreatedEventArgs([NotNull] Deployment deployment)
		{
			// Published from OnCreated after the deployment has been saved, so Id is set by then.
			Deployment = deployment;
		}

		/// <summary>The saved deployment.</summary>
		[NotNull]
		public Deployment Deployment { get; }
	}
}
