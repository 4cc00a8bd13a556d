using System.Windows.Forms;

namespace QuabeNix.Dialogs
{
	/// <summary>Asks for a folder.</summary>
	public sealed class BrowseFolderDialog
	{
		[NotNull]
		readonly string _description;

		/// <summary>Makes the dialog with the text shown above the folders.</summary>
		public BrowseFolderDialog([NotNull] string description)
		{
			_description = description;
		}

		/// <summary>Asks for a folder, starting at the path; returns the folder chosen, or null when cancelled.</summary>
		[CanBeNull]
		public string Select([CanBeNull] string path)
		{
			using (var dialog = new FolderBrowserDialog { Description = _description, UseDescriptionForTitle = true, SelectedPath = path.AsString() })
			{
				return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
			}
		}
	}
}
