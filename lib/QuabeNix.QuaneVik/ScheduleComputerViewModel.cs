using System;

namespace QuabeNix.QuaneVik
{
	/// <summary>A computer a schedule deployed a package to, with the result of the last such deployment, as the schedule's computer history shows it.</summary>
	public sealed class ScheduleComputerViewModel
	{
		/// <summary>Shows the computer of the last deployment of the package to it.</summary>
		public ScheduleComputerViewModel([NotNull] PackageDetailsViewModel packageDetails, [NotNull] DeploymentComputerViewModel computer)
		{
			PackageDetails = packageDetails;
			Computer = computer;
		}

		/// <summary>The package deployed.</summary>
		[NotNull]
		public PackageDetailsViewModel PackageDetails { get; }

		/// <summary>The computer in the last deployment of the package to it.</summary>
		[NotNull]
		public DeploymentComputerViewModel Computer { get; }

		/// <summary>The computer's name.</summary>
		[NotNull]
		public string Name => Computer.Name;

		/// <summary>Where the last deployment to the computer stands.</summary>
		public DeploymentStatus Status => Computer.Status;

		/// <summary>When the last deployment to the computer was queued.</summary>
		public DateTime LastRun => Computer.Deployment.Created;
	}
}
