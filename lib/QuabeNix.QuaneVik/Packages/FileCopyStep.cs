using QuaneVik.Remote;

namespace QuabeNix.QuaneVik.Packages
{
	/// <summary>Copies a file or the files of a folder to a folder on the target.</summary>
	public sealed class FileCopyStep : PackageStep
	{
		/// <summary>Creates the step with its default fields.</summary>
		public FileCopyStep()
			: base("File Copy")
		{
		}

		/// <summary>Whether one file or a folder is copied.</summary>
		public FileCopyStepMode Mode { get; set; }

		/// <summary>The file or folder copied.</summary>
		[NotNull]
		public string Source { get; set; } = string.Empty;

		/// <summary>The folder on the target that the files are copied to.</summary>
		[NotNull]
		public string Target { get; set; } = string.Empty;

		/// <summary>The names of the files of the folder that are copied (e.g. "*.*").</summary>
		[NotNull]
		public string Filter { get; set; } = "*.*";
	}
}
