using System.Linq;

namespace QuabeNix.Controls
{
	/// <summary>A type of file offered by a file dialog: its name and extensions (e.g. "Package Definition", ".xml").</summary>
	public sealed class DialogFileType
	{
		/// <summary>Describes the type of file with one extension.</summary>
		public DialogFileType([NotNull] string name, [NotNull] string extension)
			: this(name, new[] { extension })
		{
		}

		/// <summary>Describes the type of file with its extensions (with or without the period).</summary>
		public DialogFileType([NotNull] string name, [NotNull] string[] extensions)
		{
			Name = name;
			Extensions = extensions.Select(item => item.StartsWith(".") ? item : "." + item).ToArray();
		}

		/// <summary>The name shown.</summary>
		[NotNull]
		public string Name { get; }

		/// <summary>The extensions, each with its period.</summary>
		[NotNull]
		public string[] Extensions { get; }

		/// <summary>The file dialog filter of the type ("Name (*.xml)|*.xml").</summary>
		[NotNull]
		public string Filter
		{
			get
			{
				var patterns = string.Join(";", Extensions.Select(item => "*" + item));
				return Name + " (" + patterns + ")|" + patterns;
			}
		}
	}
}
