using System;
using System.Collections.Generic;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>The view model of a mail notification.</summary>
	public sealed class DeploymentDetailReportNotificationDefinitionViewModel : DeploymentDetailReportDefinitionViewModel
	{
		/// <summary>Shows the notification.</summary>
		public DeploymentDetailReportNotificationDefinitionViewModel([NotNull] DeploymentDetailReportNotificationDefinition model)
			: base(model)
		{
		}

		/// <summary>The types of file the report can be attached as.</summary>
		[NotNull]
		public static IEnumerable<OutputFileFormat> FileFormats => Enum.GetValues<OutputFileFormat>();

		/// <summary>The notification.</summary>
		[NotNull]
		public new DeploymentDetailReportNotificationDefinition Model => (DeploymentDetailReportNotificationDefinition)base.Model;

		/// <summary>The recipients' addresses.</summary>
		[NotNull]
		public string To
		{
			get => Model.To;
			set
			{
				Model.To = value;
				NotifyPropertyChanged(nameof(To));
			}
		}

		/// <summary>The copy recipients' addresses.</summary>
		[NotNull]
		public string Cc
		{
			get => Model.Cc;
			set
			{
				Model.Cc = value;
				NotifyPropertyChanged(nameof(Cc));
			}
		}

		/// <summary>The blind copy recipients' addresses.</summary>
		[NotNull]
		public string Bcc
		{
			get => Model.Bcc;
			set
			{
				Model.Bcc = value;
				NotifyPropertyChanged(nameof(Bcc));
			}
		}

		/// <summary>The mail's subject.</summary>
		[NotNull]
		public string Subject
		{
			get => Model.Subject;
			set
			{
				Model.Subject = value;
				NotifyPropertyChanged(nameof(Subject));
			}
		}

		/// <summary>The mail's text.</summary>
		[NotNull]
		public string Body
		{
			get => Model.Body;
			set
			{
				Model.Body = value;
				NotifyPropertyChanged(nameof(Body));
			}
		}

		/// <summary>The type of file the report is attached as.</summary>
		public OutputFileFormat FileFormat
		{
			get => Model.FileFormat;
			set
			{
				Model.FileFormat = value;
				NotifyPropertyChanged(nameof(FileFormat));
			}
		}
	}
}
