namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Shows copy modes to the user.</summary>
	public static class AppliedCopyModeExtensions
	{
		/// <summary>Returns the mode's text for display.</summary>
		[NotNull]
		public static string GetDisplay(this AppliedCopyMode mode)
		{
			switch (mode)
			{
				case AppliedCopyMode.Push:
					return "Push (copy the files to each target)";
				case AppliedCopyMode.Pull:
					return "Pull (targets copy the files from the repository)";
				default:
					return "Default (as set in the performance preferences)";
			}
		}
	}
}
