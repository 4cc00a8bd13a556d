using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>Tells that a deployment's targets are being resolved into computers.</summary>
	public sealed class DeploymentCreatingEventArgs : EventArgs
	{
		/// <summary>Holds what is being done.</summary>
		public DeploymentCreatingEventArgs([NotNull] string statusTitle, [NotNull] string status)
		{
			// For example, DeploymentViewModel.Save passes the package path as the title and
			// "Retrieving targets" as the status.
			StatusTitle = statusTitle;
			Status = status;
		}

		/// <summary>The title of what is being done, e.g. the package's name.</summary>
		[NotNull]
		public string StatusTitle { get; }

		/// <summary>What is being done.</summary>
		[NotNull]
		public string Status { get; }
	}
}
