using System;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>The repository: the shared folder where package files are kept, named in file names by the $(Repository) variable.</summary>
	public sealed class RepositorySettings
	{
		/// <summary>The variable that stands for the repository's folder in file names.</summary>
		[NotNull]
		public const string Variable = "$(Repository)";

		/// <summary>The database setting that keeps the repository's folder.</summary>
		internal const string PathSetting = "Repository Path";

		RepositorySettings()
		{
		}

		/// <summary>The repository settings.</summary>
		[NotNull]
		public static RepositorySettings Current { get; } = new RepositorySettings();

		/// <summary>The repository's folder, kept in the database; empty when none is set.</summary>
		[NotNull]
		public string Path
		{
			get => DatabaseManager.ReadSetting(PathSetting, string.Empty).AsString();
			set => DatabaseManager.WriteSetting(PathSetting, value);
		}

		/// <summary>Returns the file name with the custom variables, the repository variable and environment variables replaced by what they stand for.</summary>
		[NotNull]
		public string ExpandVariable([CanBeNull] string fileName)
		{
			var path = Path;
			var expanded = CustomVariable.Expand(fileName);
			expanded = path.IsEmpty() ? expanded : expanded.Replace(Variable, path.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
			return Environment.ExpandEnvironmentVariables(expanded);
		}

		/// <summary>Returns the file name with the repository's folder at its start replaced by the repository variable.</summary>
		[NotNull]
		public string CollapseVariable([CanBeNull] string fileName)
		{
			var text = fileName.AsString();
			var path = Path.TrimEnd('\\');
			return path.IsNotEmpty() && text.StartsWithIgnoreCase(path + @"\") ? Variable + text.Substring(path.Length) : text;
		}
	}
}
