using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Data;
using QuabeNix.Preferences;
using QuabeNix.QuaneVik.Preferences;
using QuabeNix.Reports;
using QuabeNix.Controls;
using Colors=System.Windows.Media.Colors;
using Color=System.Windows.Media.Color;

namespace QuabeNix.QuaneVik.Preferences
{
	[PreferencesPanel(typeof(DeployPrintingSettingsViewModel))]
	sealed partial class PrintingPreferencesControl : AAUserControl
	{
		const string ClipboardItemsName = "QuabeNix.QuaneVik.DetailReportDefinitionsXml";
		public PrintingPreferencesControl()
		{
			InitializeComponent();
		}
		DetailReportDefinitionViewModel Import(Transfer input)
		{
			var newItem = DetailReportDefinition.Create(input);
			newItem.Name = DetailReportDefinitionViewModelManagerBase.GetCopyName(newItem);
			newItem.Save();
			return DetailReportDefinitionViewModelManagerBase.AllDetailReports.FirstOrDefault(item => item.Id == newItem.Id);
		}
	}
}
