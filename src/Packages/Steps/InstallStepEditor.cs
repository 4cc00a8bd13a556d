/*
 * Sets an install step's file name from a drag-and-drop or a browse dialog, and can open a web
 * search for the file's silent install parameters. Dropped and browsed paths both go through
 * DropFile, which converts them to UNC form and collapses repository variables before storing them
 * on the view model taken from DataContext. The extension set filled in the constructor decides
 * both which drags show a copy cursor and which dropped files are accepted.
 */
namespace QuabeNix.QuaneVik.Packages.Steps {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using QuabeNix.Controls;
    using QuabeNix.Diagnostics;
    using QuabeNix.General;
    using QuabeNix.QuaneVik;

    using FileSystem = QuabeNix.FileSystem;

    internal sealed partial class InstallStepEditor : AAUserControl {
        /// <summary>
        /// Compares ignoring case under the current culture, so ".MSI" matches ".msi".
        /// </summary>
        private readonly HashSet<string> _fileTypesHash = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Null when DataContext is not an install step view model; the handlers below expect it to
        /// be set.
        /// </summary>
        private InstallStepViewModel InstallStep { get { return DataContext as InstallStepViewModel; } }

        public InstallStepEditor() {
            InitializeComponent();

            _fileTypesHash.AddItems(".msi", ".exe", ".msu", ".msp", ".bat", ".cmd", ".vbs", ".ps1", ".reg");
            BindFileDrop();
        }

        private void BindFileDrop() {
            AllowDrop = true;
            PreviewDragOver += DragFileHandler;
            PreviewDragLeave += DragFileHandler;
            PreviewDragEnter += DragFileHandler;
            Drop += (sender, e) => {
                if (e.Data.HasFileDrop()) {
                    // Files with other extensions are ignored. Each accepted file is stored in
                    // turn, so when several are dropped the last one stored stays.
                    IEnumerable<string> fileNames = e.Data.GetFileDrop().Where(item => _fileTypesHash.Contains(FileSystem.TryGetExtension(item)));
                    foreach (string fileName in fileNames) {
                        try {
                            DropFile(fileName);
                        }
                        catch (Exception ex) {
                            // A failure on one file is logged, and the loop goes on to the next
                            // file.
                            Log.Current.Error(ex);
                        }
                    }
                }
            };
        }

        private void BrowseFileButton_Click(object sender, RoutedEventArgs e) {
            try {
                Prompt.ShowWaitPointer();

                var dialog = new System.Windows.Forms.OpenFileDialog {
                    AddExtension = true,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Filter = StringExtensions.JoinItems("|", new[] {
                                "Package Files", "*.msi;*.exe;*.msu;*.msp;*.bat;*.cmd;*.vbs;*.ps1;*.reg;*.pdqinstaller;*.pdqi",
                                "Batch Files (*.bat,*.cmd)", "*.bat;*.cmd",
                                "Executable Files (*.exe)", "*.exe",
                                "Microsoft Installer Files (*.msi,*.msu,*.msp)", "*.msi;*.msu;*.msp",
                                "ZALVOTO Deploy Package Files (*.pdqi)", "*.pdqi;*.pdqinstaller",
                                "PowerShell Script Files (*.ps1)", "*.ps1",
                                "Regedit Files (*.reg)", "*.reg",
                                "VB Script Files (*.vbs)", "*.vbs",
                                "All Files (*.*)", "*.*"
                            })
                };

                // Saved dialog settings are read under a fixed key before the step's own path is
                // applied, so an existing folder from the step is set after them.
                using (var settings = this.Settings()) {
                    settings.ReadFileDialog(dialog, "Package Browse");
                }

                // Set the dialog initial directory to the current package file name, non-collapsed, but only if the it has a value,
                // and the directory exists.
                string expandedFileName = InstallStep.ExpandedFileName;
                string directory = expandedFileName.TryGetDirectoryName();
                dialog.FileName = expandedFileName.TryGetFileName();

                if (directory.IsNotEmpty() && System.IO.Directory.Exists(directory)) {
                    dialog.InitialDirectory = directory;
                }

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    DropFile(dialog.FileName);
                }
            }
            catch (Exception ex) {
                // Any error while preparing or showing the dialog, or while storing the chosen
                // file, is shown to the user as a warning.
                Prompt.Warning(ex);
            }
        }

        private void DragFileHandler(object sender, DragEventArgs e) {
            // Starts from no effect and marks the event handled, so the cursor shows copy only
            // when every dragged file has an accepted extension. A mix of types is refused while
            // dragging, even though Drop would still take the accepted ones.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            if (e.Data.HasFileDrop()) {
                IEnumerable<string> fileNames = e.Data.GetFileDrop();
                if (fileNames.All(item => _fileTypesHash.Contains(FileSystem.TryGetExtension(item)))) {
                    e.Effects = DragDropEffects.Copy;
                }
            }
        }

        private void DropFile(string fileName) {
            // The path is made UNC first, and then repository variables are collapsed on that UNC
            // form before it is stored.
            fileName = FileSystem.PathToUnc(fileName, true);
            fileName = RepositorySettings.Current.CollapseVariable(fileName);
            InstallStep.FileName = fileName;
        }

        private void SearchOnLine_OnClick(object sender, RoutedEventArgs e) {
            string fileName = InstallStep.ExpandedFileName;
            string fileNameOnly = FileSystem.TryGetFileName(fileName);
            // If taking the file name gives back the whole string, an empty name is used: " silent
            // install parameters" then trims to "silent install parameters".
            fileNameOnly = fileNameOnly != fileName ? fileNameOnly : string.Empty;
            global::QuabeNix.Application.WebBrowser.OpenSearch("{0} silent install parameters".FormatWith(fileNameOnly).Trim());
        }
    }
}
