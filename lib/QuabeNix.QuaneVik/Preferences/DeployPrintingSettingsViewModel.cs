using System.Linq;
using QuabeNix.Containers;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Preferences
{
	/// <summary>The printing page's settings: the page margins, and the header and footer printed on reports; and the report profiles it lists.</summary>
	public sealed class DeployPrintingSettingsViewModel : PrintingSettingsViewModel
	{
		[NotNull]
		readonly ViewModelList<DetailReportDefinitionViewModel> _reportProfiles = new ViewModelList<DetailReportDefinitionViewModel>();

		DeployPrintingSettingsViewModel()
		{
			ReadReportProfiles();
			DetailReportDefinitionViewModelManagerBase.AllDetailReports.Changed.Subscribe((sender, e) => ReadReportProfiles());
		}

		/// <summary>The printing settings.</summary>
		[NotNull]
		public new static DeployPrintingSettingsViewModel Current { get; } = new DeployPrintingSettingsViewModel();

		/// <summary>The saved report profiles: the report definitions that are not mail notifications.</summary>
		[NotNull]
		public WatchListView<DetailReportDefinitionViewModel> ReportProfiles => _reportProfiles.View;

		/// <summary>The text printed at the top of reports.</summary>
		[NotNull]
		public string Header
		{
			get => GetSetting("Print Header", string.Empty).AsString();
			set => SetSetting("Print Header", value);
		}

		/// <summary>The text printed at the bottom of reports.</summary>
		[NotNull]
		public string Footer
		{
			get => GetSetting("Print Footer", string.Empty).AsString();
			set => SetSetting("Print Footer", value);
		}

		void ReadReportProfiles()
		{
			_reportProfiles.ResetWith(DetailReportDefinitionViewModelManagerBase.AllDetailReports.Where(item => !(item is DeploymentDetailReportNotificationDefinitionViewModel)));
		}
	}
}
