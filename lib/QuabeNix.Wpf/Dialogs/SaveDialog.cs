using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuabeNix.Controls;

namespace QuabeNix.Dialogs
{
	/// <summary>Asks where to save a file, and of which type; opens in the folder last chosen under its name in the settings.</summary>
	public sealed class SaveDialog
	{
		[NotNull]
		readonly UISettings _settings;

		[NotNull]
		readonly string _name;

		/// <summary>Makes the dialog that remembers its folder in the settings under the name.</summary>
		public SaveDialog([NotNull] UISettings settings, [NotNull] string name)
		{
			_settings = settings;
			_name = name;
		}

		/// <summary>The types of file offered.</summary>
		[NotNull]
		public List<DialogFileType> FileTypes { get; } = new List<DialogFileType>();

		/// <summary>The type of the file chosen last.</summary>
		[CanBeNull]
		public DialogFileType SelectedFileType { get; private set; }

		/// <summary>Asks for the file, starting with the name (and the folder, when one is given); returns its path, or null when cancelled.</summary>
		[CanBeNull]
		public string SelectFile([CanBeNull] string fileName, [CanBeNull] string initialDirectory)
		{
			using (var dialog = new SaveFileDialog
			{
				Filter = string.Join("|", FileTypes.Select(item => item.Filter)),
				AddExtension = true,
				OverwritePrompt = true,
				ValidateNames = true,
				FileName = fileName.AsString().MakeSafeFileName(),
				DefaultExt = FileTypes.Select(item => item.Extensions.First()).FirstOrDefault() ?? string.Empty
			})
			{
				_settings.ReadFileDialog(dialog, _name);
				if (initialDirectory.IsNotEmpty())
				{
					dialog.InitialDirectory = initialDirectory;
				}
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return null;
				}
				SelectedFileType = FileTypes.ElementAtOrDefault(dialog.FilterIndex - 1);
				return dialog.FileName;
			}
		}
	}
}
