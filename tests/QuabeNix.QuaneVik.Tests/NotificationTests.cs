using System.Linq;
using QuabeNix.Data;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Reports;
using Xunit;

namespace QuabeNix.QuaneVik.Tests
{
	using Assert = Xunit.Assert;

	public class NotificationTests : DatabaseTest
	{
		[Fact]
		public void NotificationCopiedAndPastedThroughItsTransferFormIsEqual()
		{
			var notification = new DeploymentDetailReportNotificationDefinition { Name = "Done", To = "admin@example.com", Subject = "Deployed", Body = "See the report.", FileFormat = OutputFileFormat.Csv };
			notification.Save();
			var copied = new TransferList();
			copied.Add(notification.ToTransfer());

			var map = (TransferMap)((TransferList)TransferFormat.Json.Parse(copied.ToJson())).ListItems.Single();
			var pasted = DeploymentDetailReportNotificationTypeManager.Current.CreateInstance(map);
			pasted.Name = DetailReportDefinitionViewModelManagerBase.GetDistinctName(pasted.Name);
			pasted.Save();
			Reload();

			var saved = DetailReportDefinitionViewModelManagerBase.Get(pasted.Id).Model;
			Assert.Equal("Done (2)", saved.Name);
			saved.Name = notification.Name;
			Assert.Equal(notification.ToTransfer().ToJson(), saved.ToTransfer().ToJson());
			Assert.Equal(2, DeploymentDetailReportNotificationTypeManager.Current.Definitions.Count);
		}
	}
}
