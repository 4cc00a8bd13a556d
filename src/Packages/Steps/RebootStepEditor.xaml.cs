namespace QuabeNix.QuaneVik.Packages.Steps
{
  /// <summary>
  /// Interaction logic for RebootStepEditor.xaml
  /// </summary>
  public partial class RebootStepEditor
  {
    /// <summary>
    /// No code behind beyond loading the XAML markup.
    /// </summary>
    public RebootStepEditor()
    {
      InitializeComponent();
    }
  }
}
