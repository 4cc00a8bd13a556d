/*
 * Preferences panel tied to SharingSettingsViewModel through PreferencesPanel; it only builds its
 * XAML content.
 */
using QuabeNix.Controls;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Sharing
{
  [PreferencesPanel(typeof(SharingSettingsViewModel))]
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
