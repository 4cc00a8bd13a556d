using QuabeNix.Reports;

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

		/// <inheritdoc />
		internal override DetailReportDefinitionViewModel CreateViewModel()
		{
			return new DeploymentDetailReportNotificationDefinitionViewModel(this);
		}
	}
}
