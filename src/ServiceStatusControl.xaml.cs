/*
 * User control whose code only builds its XAML-defined content.
 */
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik
{
  /// <summary>
  /// Interaction logic for ServiceStatusControl.xaml
  /// </summary>
  internal sealed partial class ServiceStatusControl : AAUserControl
  {
    #region Constructors

    public ServiceStatusControl()
    {
      InitializeComponent();
    }

    #endregion
  }
}
