/*
 * Edits a command step and shows a file-copy hint whose visibility is stored in user settings,
 * shown by default. Clicking the link hides the hint and stores false. Each change to ShowFileCopy
 * is forwarded through the ShowFileCopyChanged event.
 */
using System.Windows;
using System.Windows.Forms;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  /// <summary>
  /// Interaction logic for CommandStepEditor.xaml
  /// </summary>
  sealed partial class CommandStepEditor
  {
    [NotNull]
    public static readonly DependencyProperty ShowFileCopyProperty = DependencyProperty.Register("ShowFileCopy", typeof(bool), typeof(CommandStepEditor), new FrameworkPropertyMetadata(false, OnShowFileCopyChanged));

    public CommandStepEditor()
    {
      InitializeComponent();
      ShowFileCopy = this.Settings().ReadBoolean("ShowFileCopy", true);
    }

    public bool ShowFileCopy
    {
      get { return (bool)GetValue(ShowFileCopyProperty); }
      set { SetValue(ShowFileCopyProperty, value); }
    }

    void Hyperlink_OnClick(object sender, RoutedEventArgs e)
    {
      ShowFileCopy = false;
      this.Settings().WriteBoolean("ShowFileCopy", false);
    }

    /// <summary>
    /// WPF calls this only when the value actually changes, so a stored false read in the
    /// constructor matches the default and raises nothing.
    /// </summary>
    static void OnShowFileCopyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var handler = ((CommandStepEditor)d).ShowFileCopyChanged;
      if ( handler != null )
        handler(d, e);
    }

    public event DependencyPropertyChangedEventHandler ShowFileCopyChanged;
  }
}
