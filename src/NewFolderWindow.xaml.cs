using System.Windows;
using System.Windows.Input;

using QuabeNix.Commands;
using QuabeNix.Controls;


namespace QuabeNix.QuaneVik
{
    /// <summary>
    /// The user interface for a new folders. Currently very basic.
    /// </summary>
    sealed partial class NewFolderWindow
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="NewFolderWindow" /> class from being created.
        /// </summary>
        private NewFolderWindow()
        {
            InitializeComponent();

            // The settings object is disposed as soon as the saved width has been applied to this
            // window.
            using( var settings = this.Settings() )
                settings.ReadWindowWidth( this );
        }


        /// <summary>
        /// Gets the new folder in focus.
        /// </summary>
        /// <value>The new folder.</value>
        private Folder Folder { get; set; }


        /// <summary>
        /// Processes the Close command; closes this <see cref="Window" />.
        /// </summary>
        /// <param name="sender">The <see cref="object" /> that raised this event.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs" /> for of this event.</param>
        private void CloseCommand_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            Close();
        }


        /// <summary>
        /// Edits the specified folder.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="folder">The folder.</param>
        /// <returns><b>true</b> if the name was successfully edited, <b>false</b> if the edit was cancelled.</returns>
        public static bool EditFolder( Window owner, Folder folder )
        {
            // Only EditFolder can create this window, so Folder is always set here; the caller's
            // folder is changed in place, and only when Save runs.
            var newWindow = new NewFolderWindow { Owner = owner, Folder = folder };
            // The default name is non-blank, so Save is enabled as soon as the window loads.
            newWindow.NameBox.Text = "New Folder";

            // Closing through the Close command gives no true result, so only Save makes this
            // return true.
            return newWindow.ShowDialog().AsBool();
        }


        /// <summary>
        /// Raises the <see cref="CanExecuteRoutedEventArgs" /> used by the Save command.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The <see cref="CanExecuteRoutedEventArgs" /> for this event.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Called by WPF." )]
        private void SaveCommand_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Names are trimmed before the check, so a name of only spaces, e.g. "   ", counts as
            // empty and Save stays disabled.
            e.CanExecute = this.IsLoaded && NameBox.Text.Trim().IsNotEmpty();
        }


        /// <summary>
        /// Raised when the user starts the Save command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs" /> instance containing the event data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Called by WPF." )]
        private void SaveCommand_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Trimmed the same way as in SaveCommand_CanExecute, so the stored name is never
            // blank; "  Docs " is saved as "Docs".
            Folder.Name = NameBox.Text.Trim();

            this.Close( true );
        }


        /// <summary>
        /// Invoked when the window is fully loaded.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The event-specific <see cref="RoutedEventArgs" />.</param>
        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            // Focus is set after loading, not in the constructor, so the user can type the name
            // straight away.
            NameBox.Focus();
        }
    }
}
