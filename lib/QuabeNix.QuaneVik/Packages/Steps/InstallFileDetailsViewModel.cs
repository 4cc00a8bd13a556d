using System.IO;
using System.Linq;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The details of a file that a step copies: its name, whether the name is valid and whether the file exists.</summary>
	public sealed class InstallFileDetailsViewModel : NotifyObject
	{
		/// <summary>Looks the file up.</summary>
		public InstallFileDetailsViewModel([NotNull] string filePath)
		{
			FilePath = filePath;
			var expanded = RepositorySettings.Current.ExpandVariable(filePath);
			IsValid = expanded.Trim().IsNotEmpty() && expanded.IndexOfAny(Path.GetInvalidPathChars().Concat(new[] { '*', '?', '"', '<', '>', '|' }).ToArray()) < 0;
			Exists = IsValid && File.Exists(expanded);
		}

		/// <summary>The file's name as the step gives it (may hold the repository variable).</summary>
		[NotNull]
		public string FilePath { get; }

		/// <summary>Whether the name can be a file's.</summary>
		public bool IsValid { get; }

		/// <summary>Whether the file exists.</summary>
		public bool Exists { get; }
	}
}
