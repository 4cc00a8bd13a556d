using QuabeNix.Containers;
using QuabeNix.DevEx;
using QuabeNix.Net;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Net
{
	/// <summary>The mail notifications as the mail server preferences list them: the saved ones and those selected in the list.</summary>
	public sealed class MailNotificationSettingsViewModel
	{
		/// <summary>
		/// Private, so Current is the only instance.
		/// </summary>
		MailNotificationSettingsViewModel()
		{
		}

		/// <summary>The mail notifications' settings.</summary>
		[NotNull]
		public static MailNotificationSettingsViewModel Current { get; } = new MailNotificationSettingsViewModel();

		/// <summary>The saved notifications.</summary>
		[NotNull]
		public WatchCollectionView<DeploymentDetailReportNotificationDefinitionViewModel> NotificationDefinitions => DeploymentDetailReportNotificationTypeManager.Current.Definitions;

		/// <summary>The notifications selected in the list.</summary>
		[NotNull]
		public TableGridSelectedObjects<DetailReportDefinitionViewModel> SelectedMailNotifications { get; } = new TableGridSelectedObjects<DetailReportDefinitionViewModel>();

		/// <summary>Published to have the list select notifications (e.g. the one a deployment sends).</summary>
		[NotNull]
		public NotifyEventSubscriber<SelectDefinitionsEventArgs> SelectDefinitions => MailServerSettingsViewModel.Current.SelectDefinitions;

		/// <summary>Makes a new notification with a name no definition has, saved now or (<paramref name="save"/> false) when it is edited and accepted.</summary>
		[NotNull]
		public DeploymentDetailReportNotificationDefinitionViewModel AddNew(bool save)
		{
			// The name is made distinct when the notification is created. The subject always
			// starts as "Deployment Report".
			var notification = new DeploymentDetailReportNotificationDefinitionViewModel(new DeploymentDetailReportNotificationDefinition { Name = GetDistinctName("Notification"), Subject = "Deployment Report" });
			// When save is false, nothing is stored here and the caller must save it later.
			if (save)
			{
				notification.Save();
			}
			return notification;
		}

		/// <summary>Returns the name, or the name followed by a number in parentheses when a definition has it.</summary>
		[NotNull]
		public string GetDistinctName([NotNull] string name)
		{
			// Uses the same naming rule as the other detail report definitions.
			return DetailReportDefinitionViewModelManagerBase.GetDistinctName(name);
		}
	}
}
