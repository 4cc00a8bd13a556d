/*
 * Passes the required first positional argument to the main window's file import.
 */
using QuabeNix.CommandLine;

namespace QuabeNix.QuaneVik.Integration.Commands
{
    [FreeModeCommand]
    internal class ImportFile : Command
    {
        [Required, Positional(1)]
        public string File { get; set; }

        protected override void Execute()
        {
            App.MainWindow.ImportFile(File);
        }
    }
}
