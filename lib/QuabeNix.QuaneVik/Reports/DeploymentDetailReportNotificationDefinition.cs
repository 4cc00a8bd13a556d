using System.IO;
using System.Net.Mail;
using QuabeNix.Net;
using QuabeNix.Reports;
using QuabeNix.Validation;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>A mail notification: the mail sent, with the deployment's report attached, when a deployment that names it is done.</summary>
	public sealed class DeploymentDetailReportNotificationDefinition : DeploymentDetailReportDefinition
	{
		/// <summary>The recipients' addresses, separated by semicolons or commas.</summary>
		[NotNull]
		public string To { get; set; } = string.Empty;

		/// <summary>The copy recipients' addresses.</summary>
		[NotNull]
		public string Cc { get; set; } = string.Empty;

		/// <summary>The blind copy recipients' addresses.</summary>
		[NotNull]
		public string Bcc { get; set; } = string.Empty;

		/// <summary>The mail's subject.</summary>
		[NotNull]
		public string Subject { get; set; } = string.Empty;

		/// <summary>The mail's text.</summary>
		[NotNull]
		public string Body { get; set; } = string.Empty;

		/// <summary>The type of file the report is attached as.</summary>
		public OutputFileFormat FileFormat { get; set; }

		/// <summary>Mails the notification that the finished deployment names, if it names one, with the deployment's report attached.</summary>
		public static void SendFor([NotNull] Deployment deployment)
		{
			(Open(deployment.SendNotify) as DeploymentDetailReportNotificationDefinition)?.Send(deployment);
		}

		/// <inheritdoc />
		internal override DetailReportDefinitionViewModel CreateViewModel()
		{
			return new DeploymentDetailReportNotificationDefinitionViewModel(this);
		}

		/// <summary>Mails the notification, through the mail server of the settings, with the deployment's report in the notification's file format.</summary>
		void Send([NotNull] Deployment deployment)
		{
			var report = new DeploymentsXtraReport(new[] { new DeploymentViewModel(deployment, null) }) { ComputerColumns = ComputerColumns };
			var file = new MemoryStream();
			report.Write(file, FileFormat);
			file.Position = 0;
			using (var message = new MailMessage { Subject = Subject.IfEmpty(report.Title), Body = Body })
			{
				EmailAddressValidator.Parse(To).ForEach(message.To.Add);
				EmailAddressValidator.Parse(Cc).ForEach(message.CC.Add);
				EmailAddressValidator.Parse(Bcc).ForEach(message.Bcc.Add);
				message.Attachments.Add(new Attachment(file, report.Title + "." + FileFormat.GetDisplayShort()));
				MailServerSettingsViewModel.Current.Send(message);
			}
		}
	}
}
