namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Runs an installer (MSI, EXE, MSU, script ...) on the target, copied there with its additional files or its whole folder.</summary>
	public sealed class InstallStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public InstallStep()
			: base("Install")
		{
		}

		/// <summary>The installer or script to run; may start with the repository variable.</summary>
		[NotNull]
		public string FileName { get; set; } = string.Empty;

		/// <summary>The parameters given to the install file.</summary>
		[NotNull]
		public string Parameters { get; set; } = string.Empty;

		/// <summary>Whether every file of the install file's folder is copied to the target with it (the additional files are then not used).</summary>
		public bool IncludeEntireDirectory { get; set; }

		/// <summary>The additional files copied with the install file, one a line.</summary>
		[NotNull]
		public string Files { get; set; } = string.Empty;

		/// <summary>The exit codes that mean success, separated by commas.</summary>
		[NotNull]
		public string SuccessCodes { get; set; } = "0,1641,3010";
	}
}
