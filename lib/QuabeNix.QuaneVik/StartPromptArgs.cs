namespace QuabeNix.QuaneVik
{
	/// <summary>What the Deploy Once window is opened with: the new deployment and, when its targets come from one, the target list.</summary>
	public sealed class StartPromptArgs
	{
		/// <summary>Holds the deployment and the target list (null: none).</summary>
		public StartPromptArgs([NotNull] DeploymentViewModel deployment, [CanBeNull] TargetListViewModel targetList)
		{
			Deployment = deployment;
			TargetList = targetList;
		}

		/// <summary>The new deployment.</summary>
		[NotNull]
		public DeploymentViewModel Deployment { get; }

		/// <summary>The target list whose computers become the targets, or null.</summary>
		[CanBeNull]
		public TargetListViewModel TargetList { get; }
	}
}
