using System.Windows;
using System.Windows.Input;

using QuabeNix.Commands;
using QuabeNix.Controls;


namespace QuabeNix.QuaneVik
{
    /// <summary>
    /// The editing of item names.
    /// </summary>
    sealed partial class RenameItemWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameItemWindow" /> class.
        /// </summary>
        public RenameItemWindow()
        {
            InitializeComponent();

            // The settings object is disposed as soon as the saved width has been applied to this
            // window.
            using( var settings = this.Settings() )
                settings.ReadWindowWidth( this );
        }


        /// <summary>
        /// Gets the new name of the item being edited.
        /// </summary>
        /// <value>The new name of the item being edited.</value>
        public string NewName { get; private set; }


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
        /// Edits the specified name.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="name">The name.</param>
        /// <returns>The new name if it was successfully edited, <b>null</b> if the edit was cancelled.</returns>
        public static string EditName( Window owner, string name )
        {
            // EditName is the path that reads NewName back; a window made directly with the public
            // constructor must be read the same way.
            var newWindow = new RenameItemWindow { Owner = owner };
            newWindow.NameBox.Text = name;

            // NewName is only returned when Save closed the dialog, so a cancel gives null and a
            // result is never blank; it may equal the original name.
            return newWindow.ShowDialog().AsBool() ? newWindow.NewName : null;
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
            // Trimmed the same way as in SaveCommand_CanExecute, so "  Report " becomes "Report"
            // and the result is never blank.
            NewName = NameBox.Text.Trim();

            this.Close( true );
        }


        /// <summary>
        /// Invoked when the window is fully loaded.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">The event-specific <see cref="RoutedEventArgs" />.</param>
        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            NameBox.Focus();
        }
    }
}
