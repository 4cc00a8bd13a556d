namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>How a package's files get to the target computers.</summary>
	public enum AppliedCopyMode
	{
		/// <summary>The copy mode set in the performance preferences.</summary>
		Default,

		/// <summary>The console copies the files to each target.</summary>
		Push,

		/// <summary>Each target copies the files from the repository.</summary>
		Pull,
	}
}
