using QuabeNix.Controls;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Sharing
{
  [PreferencesPanel(typeof(SharingSettingsSettingsViewModel))]
  public partial class SharingPreferencesControl : AAUserControl
  {
    #region Constructors

    public SharingPreferencesControl()
    {
      InitializeComponent();
    }

    #endregion
  }
}
