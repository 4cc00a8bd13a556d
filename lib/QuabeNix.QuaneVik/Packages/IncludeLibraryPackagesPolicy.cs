namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Whether a package tree shows the packages of the package library beside the console's own.</summary>
	public enum IncludeLibraryPackagesPolicy
	{
		/// <summary>Only the console's packages.</summary>
		None,

		/// <summary>The console's packages and those of the library.</summary>
		All,
	}
}
