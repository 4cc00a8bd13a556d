namespace QuabeNix.QuaneVik.Packages.Steps
{
  /// <summary>
  /// Interaction logic for SleepStepEditor.xaml
  /// </summary>
  public partial class SleepStepEditor
  {
    /// <summary>
    /// No code behind beyond loading the XAML markup.
    /// </summary>
    public SleepStepEditor()
    {
      InitializeComponent();
    }
  }
}
