namespace QuabeNix.QuaneVik
{
	/// <summary>Where a deployment, a computer of it or a step on a computer stands.</summary>
	public enum DeploymentStatus
	{
		/// <summary>Waiting for the background service.</summary>
		Queued,

		/// <summary>Being run by the background service.</summary>
		Running,

		/// <summary>Done without error.</summary>
		Successful,

		/// <summary>Done with an error.</summary>
		Failed,

		/// <summary>Not run (a step that is disabled, or after a step that failed).</summary>
		Skipped,

		/// <summary>Stopped by the user before it was done.</summary>
		Aborted
	}
}
