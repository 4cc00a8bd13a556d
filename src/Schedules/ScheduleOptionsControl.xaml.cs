/*
 * Schedule options panel whose links open the mail-server preferences panel and a credentials help
 * topic. It also keeps the retry-queue editor's expander state between sessions. The state is read
 * from UISettings, keyed by this control's type, when the control loads. It is written back under
 * the same "Is Expanded" key whenever the editor reports a change.
 */
using System;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Preferences;
using QuabeNix.Net;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik.Schedules
{
  internal sealed partial class ScheduleOptionsControl : AAUserControl
  {
    #region Constructors

    public ScheduleOptionsControl()
    {
      Loaded += ScheduleOptionsControl_Loaded;
      InitializeComponent();
    }

    #endregion

    #region Methods

    private void ConfigureMailLink_Click(object sender, RoutedEventArgs e)
    {
      PreferencesWindow.ShowPanel(typeof(MailServerSettingsViewModel));
    }

    private void LocalSystemWhatsThisLink_Click(object sender, RoutedEventArgs e)
    {
      Application.Documentation.ShowTopic("Credentials", "LocalSystem");
    }

    #endregion
    
    #region Event Handlers

    private void ScheduleOptionsControl_Loaded(object sender, RoutedEventArgs e)
    {
      using (var settings = new UISettings(typeof(ScheduleOptionsControl)))
      {
        // With no saved value the expander starts collapsed.
        _retryQueueSettingsEditor._expander.IsExpanded = settings.ReadBoolean("Is Expanded", false);
      }
    }

    private void _retryQueueSettingsEditor_OnIsExpandedChanged(object sender, EventArgs e)
    {
      // Only BoolEventArgs carry the new state; other event args are ignored and nothing is saved.
      var args = e as BoolEventArgs;
      if (args != null)
      {
        using (var settings = new UISettings(typeof(ScheduleOptionsControl)))
        {
          settings.WriteBoolean("Is Expanded", args.isExpanded);
        }
      }
    }

    #endregion
  }
}
