/*
 * Editor for a file-copy step. Its browse button picks a source file or folder, depending on the
 * step's Mode, and stores the choice as a UNC path.
 */
using System;
using System.IO;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.Dialogs;
using QuabeNix.General;
using QuaneVik.Remote;

namespace QuabeNix.QuaneVik.Packages.Steps
{
	internal sealed partial class FileCopyStepEditor
	{
		public FileCopyStepEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Null when the DataContext is not a FileCopyStepViewModel; the resulting exception in the
		/// click handler is caught and shown as a warning.
		/// </summary>
		private FileCopyStepViewModel FileCopyStep
		{
			get { return DataContext as FileCopyStepViewModel; }
		}

		private void BrowseFileButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Prompt.ShowWaitPointer();
				if (FileCopyStep.Mode == FileCopyStepMode.File)
				{
					var dialog = new System.Windows.Forms.OpenFileDialog
					{
						AddExtension = true,
						CheckFileExists = true,
						CheckPathExists = true,
						Filter = StringExtensions.JoinItems("|", new[] { "All Files (*.*)", "*.*" })
					};

					// Settings saved under this key are applied to the dialog before it is shown.
					this.Settings().ReadFileDialog(dialog, "FileCopy Browse");

					var fileName = FileCopyStep.Source;
					var directoryName = FileSystem.TryGetDirectoryName(fileName);
					dialog.FileName = FileSystem.TryGetFileName(fileName);
					// The initial folder comes from the current Source, and it is used only when
					// that folder still exists.
					if (directoryName.IsNotEmpty() && Directory.Exists(directoryName))
						dialog.InitialDirectory = directoryName;

					if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						FileCopyStep.Source = FileSystem.PathToUnc(dialog.FileName);
				}
				else
				{
					var selectedFolder = new BrowseFolderDialog("Select Source Folder").Select(FileCopyStep.Source);
					// A null result means no folder was chosen, so Source keeps its old value.
					if (selectedFolder != null)
						FileCopyStep.Source = FileSystem.PathToUnc(selectedFolder);
				}
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}
	}
}
