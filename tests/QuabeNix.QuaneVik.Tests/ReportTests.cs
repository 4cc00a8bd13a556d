using System;
using System.IO;
using System.Linq;
using System.Text;
using MailServer;
using QuabeNix.Data;
using QuabeNix.Net;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.QuaneVik.Preferences;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Reports;
using QuaneVik.BackgroundService;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class ReportTests : DatabaseTest
	{
		/// <summary>
		/// The .invalid top-level domain is reserved and never resolves, so deploying to it must
		/// fail.
		/// </summary>
		const string Offline = "no-such-computer.invalid";

		[Fact]
		public void DeploymentReportOfAFinishedDeploymentHoldsItsComputersAndStepResults()
		{
			var deployment = Deploy(null, "localhost", Offline);

			var table = new DeploymentsXtraReport(new[] { deployment }).CreateTables().Single();

			Assert.Equal(new[] { "Computer", "Status", "Error" }, table.Columns);
			// Each computer row is followed by its two step rows, so the second computer is at row
			// 3 and six rows hold three successes and three failures.
			Assert.Equal(new[] { "localhost", Offline }, new[] { table.Rows[0][0], table.Rows[3][0] });
			Assert.Equal(new[] { "Successful", "Successful", "Successful", "Failed", "Failed", "Failed" }, table.Rows.Select(row => row[1]));
			// Step rows are numbered with a "1: " style prefix.
			Assert.Contains("1: ", table.Rows[1][0]);
		}

		[Fact]
		public void FinishedDeploymentWithANotificationSendsOneMailWithTheReport()
		{
			using (var sink = new SmtpSink(0, null))
			{
				// The default port is 25; it is replaced by the sink's port below.
				Assert.Equal(25, MailServerSettingsViewModel.Current.Port);
				MailServerSettingsViewModel.Current.Server = "localhost";
				MailServerSettingsViewModel.Current.Port = sink.Port;
				MailServerSettingsViewModel.Current.AcceptChanges();
				var notification = new DeploymentDetailReportNotificationDefinition { Name = "Done", To = "admin@example.com", Subject = "Runtime deployed", FileFormat = OutputFileFormat.Csv };
				notification.Save();

				Deploy(notification.Id, "localhost");

				var mail = Assert.Single(sink.Messages);
				Assert.Contains("Subject: Runtime deployed", mail);
				Assert.Contains("To: admin@example.com", mail);
				Assert.Contains("name=\"Deployment of Runtime.csv\"", mail);
				// The attachment body is the lines after the Content-Disposition header up to the
				// next MIME boundary, joined and decoded from base64.
				var attachment = mail.Substring(mail.IndexOf("Content-Disposition: attachment")).Split("\r\n").Skip(1).TakeWhile(line => !line.StartsWith("--"));
				Assert.Contains("localhost,Successful", Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(attachment))));
			}
		}

		[Fact]
		public void NotificationCopiedAndPastedThroughItsTransferFormIsEqual()
		{
			var notification = new DeploymentDetailReportNotificationDefinition { Name = "Done", To = "admin@example.com", Subject = "Deployed", Body = "See the report.", FileFormat = OutputFileFormat.Csv };
			notification.Save();
			var copied = new TransferList();
			copied.Add(notification.ToTransfer());

			// Going through JSON text imitates a clipboard copy and paste.
			var map = (TransferMap)((TransferList)TransferFormat.Json.Parse(copied.ToJson())).ListItems.Single();
			var pasted = DeploymentDetailReportNotificationTypeManager.Current.CreateInstance(map);
			// "Done" already exists, so the pasted copy is named "Done (2)".
			pasted.Name = DetailReportDefinitionViewModelManagerBase.GetDistinctName(pasted.Name);
			pasted.Save();
			Reload();

			var saved = DetailReportDefinitionViewModelManagerBase.Get(pasted.Id).Model;
			Assert.Equal("Done (2)", saved.Name);
			// The name is reset first so that it is the only field allowed to differ.
			saved.Name = notification.Name;
			Assert.Equal(notification.ToTransfer().ToJson(), saved.ToTransfer().ToJson());
		}

		[Fact]
		public void ReportProfilesListTheSavedProfilesAndNoNotification()
		{
			new DeploymentDetailReportNotificationDefinition { Name = "Done" }.Save();
			var deploymentProfile = new DeploymentDetailReportDefinition { Name = "Deployment Report" };
			deploymentProfile.Save();
			new ScheduleDetailReportDefinition { Name = "Schedule Report" }.Save();
			Reload();

			var profiles = DeployPrintingSettingsViewModel.Current.ReportProfiles;
			Assert.Equal(new[] { "Deployment Report", "Schedule Report" }, profiles.Select(item => item.Name).OrderBy(item => item));
			Assert.Equal(new[] { "Done" }, DeploymentDetailReportNotificationTypeManager.Current.Definitions.Select(item => item.Name));
			// The profile list updates on delete without a reload, and the notification never
			// appears in it.
			DetailReportDefinitionViewModelManagerBase.Get(deploymentProfile.Id).Model.Delete();
			Assert.Equal(new[] { "Schedule Report" }, profiles.Select(item => item.Name));
		}

		/// <summary>Deploys a package of an install step and a command step to the computers, with the notification, and runs the service once.</summary>
		DeploymentViewModel Deploy(DetailReportDefinitionId notification, params string[] computerNames)
		{
			var installFile = Path.Combine(Folder, "setup.exe");
			// The install step needs the file to exist so that localhost succeeds.
			File.WriteAllText(installFile, "installer");
			var package = new PackageViewModel(new Package("Runtime"));
			package.Model.Definition.Steps.Add(new InstallStep { FileName = installFile });
			package.Model.Definition.Steps.Add(new CommandStep());
			package.AcceptChanges();
			var deployment = new DeploymentViewModel(PackageViewModel.Get(package.Id), computerNames) { SendNotify = notification };
			deployment.Save();
			// One service pass runs the deployment to completion before the method returns.
			DeploymentService.RunOnce();
			return deployment;
		}
	}
}
