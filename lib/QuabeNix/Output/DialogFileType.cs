using System.Linq;

namespace QuabeNix.Output
{
	/// <summary>A type of file offered in a file dialog: its description and extensions.</summary>
	public sealed class DialogFileType
	{
		/// <summary>Describes the type; an extension may be given with or without its leading dot.</summary>
		public DialogFileType([NotNull] string description, [NotNull] params string[] extensions)
		{
			Description = description;
			Extensions = extensions.Select(extension => extension.TrimStart('.')).ToArray();
		}

		/// <summary>What the files are, e.g. "Schedule Definition".</summary>
		[NotNull]
		public string Description { get; }

		/// <summary>The extensions of the files, without their leading dot.</summary>
		[NotNull]
		public string[] Extensions { get; }

		/// <summary>The type as a file dialog filter, e.g. "Schedule Definition (*.xml)|*.xml".</summary>
		[NotNull]
		public string Filter
		{
			get
			{
				var patterns = string.Join(";", Extensions.Select(extension => "*." + extension));
				return Description + " (" + patterns + ")|" + patterns;
			}
		}
	}
}
