using System.Linq;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	/// <summary>Keeps the mail notifications among the saved report definitions, and reads notifications from their transfer form.</summary>
	public sealed class DeploymentDetailReportNotificationTypeManager : DetailReportDefinitionViewModelManagerBase
	{
		[NotNull]
		readonly ViewModelCollection<DeploymentDetailReportNotificationDefinitionViewModel> _definitions = new ViewModelCollection<DeploymentDetailReportNotificationDefinitionViewModel>();

		DeploymentDetailReportNotificationTypeManager()
		{
			_definitions.AddItems(AllDetailReports.OfType<DeploymentDetailReportNotificationDefinitionViewModel>());
			AllDetailReports.Changed.Subscribe((sender, e) =>
			{
				if (e.HasOldItem && e.OldItem is DeploymentDetailReportNotificationDefinitionViewModel oldItem)
				{
					_definitions.Remove(oldItem);
				}
				if (e.HasNewItem && e.NewItem is DeploymentDetailReportNotificationDefinitionViewModel newItem)
				{
					_definitions.Add(newItem);
				}
			});
		}

		/// <summary>The notifications' manager.</summary>
		[NotNull]
		public static DeploymentDetailReportNotificationTypeManager Current { get; } = new DeploymentDetailReportNotificationTypeManager();

		/// <summary>The saved notifications.</summary>
		[NotNull]
		public WatchCollectionView<DeploymentDetailReportNotificationDefinitionViewModel> Definitions => _definitions.View;

		/// <summary>Reads a new, unsaved notification from its transfer form, or returns null when it is of another type.</summary>
		[CanBeNull]
		public DeploymentDetailReportNotificationDefinition CreateInstance([NotNull] TransferMap map)
		{
			return map.GetValue("Type").AsString() == nameof(DeploymentDetailReportNotificationDefinition) ? (DeploymentDetailReportNotificationDefinition)DetailReportDefinition.Create(map) : null;
		}
	}
}
