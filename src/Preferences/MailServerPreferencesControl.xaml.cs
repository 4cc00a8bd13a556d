using QuabeNix.Net;
using QuabeNix.Preferences;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The mail server preferences page: the server notifications are sent through, and the notifications.</summary>
	[PreferencesPanel(typeof(MailServerSettingsViewModel))]
	internal sealed partial class MailServerPreferencesControl
	{
		/// <summary>Makes the page; asking it to select a notification shows the notifications.</summary>
		public MailServerPreferencesControl()
		{
			InitializeComponent();
			// Any request to select definitions switches to the notifications tab, so the list
			// doing the selecting is visible.
			MailServerSettingsViewModel.Current.SelectDefinitions.Subscribe((sender, e) => _notificationsTab.IsSelected = true);
		}
	}
}
