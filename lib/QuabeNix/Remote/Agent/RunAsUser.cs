namespace QuabeNix.Remote.Agent
{
	/// <summary>The account that a deployment's steps run as on a target computer.</summary>
	public enum RunAsUser
	{
		/// <summary>The deploy user's credentials, in a session of its own.</summary>
		DeployUser,

		/// <summary>The deploy user's credentials, in the session of the user logged on.</summary>
		DeployUserInteractive,

		/// <summary>The computer's local system account.</summary>
		LocalSystem,

		/// <summary>The user logged on to the computer.</summary>
		LoggedOnUser,
	}
}
