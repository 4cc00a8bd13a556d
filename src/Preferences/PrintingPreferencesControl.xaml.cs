/*
 * A preferences panel lists report profiles and lets the user add, edit, delete, copy and paste
 * them through routed commands. Copy writes the selected profiles' transfer forms as JSON under a
 * private clipboard format. Paste parses that JSON, saves each entry as a new profile with a copy
 * name, and selects the resulting view models.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.QuaneVik.Reports;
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
		/// <summary>
		/// Copy writes under this clipboard format, and paste is enabled only while data in this
		/// format is on the clipboard.
		/// </summary>
		const string ClipboardItemsName = "QuabeNix.QuaneVik.DetailReportDefinitionsXml";
		public PrintingPreferencesControl()
		{
			InitializeComponent();
			_reportProfiles.ContextMenu = new NewReportDefinitionPopupMenu();
		}
		/// <summary>
		/// Builds a definition from one transfer item, gives it a copy name and saves it, then
		/// returns the view model with the same id from the manager's list, or null if none is
		/// found.
		/// </summary>
		DetailReportDefinitionViewModel Import(Transfer input)
		{
			var newItem = DetailReportDefinition.Create(input);
			newItem.Name = DetailReportDefinitionViewModelManagerBase.GetCopyName(newItem);
			newItem.Save();
			return DetailReportDefinitionViewModelManagerBase.AllDetailReports.FirstOrDefault(item => item.Id == newItem.Id);
		}

		/// <summary>The report profiles selected in the list.</summary>
		List<DetailReportDefinitionViewModel> SelectedReportProfiles => _reportProfiles.SelectedItems.OfType<DetailReportDefinitionViewModel>().ToList();

		/// <summary>Makes a new profile of the type the menu item names ("Deployment Report" or "Schedule Report") and edits it; OK saves it.</summary>
		void AddItem_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The menu text is the starting point, made distinct from existing profile names; any
			// text other than "Schedule Report" gives a deployment profile.
			var name = DetailReportDefinitionViewModelManagerBase.GetDistinctName(e.Parameter.AsString());
			var profile = e.Parameter.AsString() == "Schedule Report"
				? (DetailReportDefinitionViewModel)new ScheduleDetailReportDefinitionViewModel(new ScheduleDetailReportDefinition { Name = name })
				: new DeploymentDetailReportDefinitionViewModel(new DeploymentDetailReportDefinition { Name = name });
			DetailReportWindow.Open(profile, this.GetAncestorOrSelf<Window>());
		}

		void Edit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Exactly one selected profile is required, which Edit_Executed relies on when it
			// calls Single().
			e.CanExecute = SelectedReportProfiles.Count == 1;
			e.Handled = true;
		}

		void Edit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DetailReportWindow.Open(SelectedReportProfiles.Single(), this.GetAncestorOrSelf<Window>());
		}

		void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = SelectedReportProfiles.Any();
			e.Handled = true;
		}

		void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var profiles = SelectedReportProfiles;
			// One confirmation covers the whole selection, and the wording becomes plural when
			// more than one profile is selected.
			if (Prompt.Ask("Delete the selected report profile{0}?".FormatWith(profiles.Count > 1 ? "s" : ""), false))
			{
				profiles.ForEach(item => item.Model.Delete());
			}
		}

		/// <summary>Puts the selected profiles' transfer forms on the clipboard (the Copy command of the list).</summary>
		void ReportProfiles_OnCopyToDataObject(object sender, CopyToDataObjectArgs e)
		{
			var transfer = new TransferList();
			SelectedReportProfiles.ForEach(item => transfer.Add(item.Model.ToTransfer()));
			e.DataObject.SetData(ClipboardItemsName, transfer.ToJson());
		}

		void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ClipboardEx.HasData(ClipboardItemsName);
			e.Handled = true;
		}

		/// <summary>Saves a copy, named as a copy, of each profile on the clipboard, and selects the copies.</summary>
		void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Clipboard data that does not parse as a transfer list is ignored, and the selection
			// stays as it was.
			if (TransferFormat.Json.Parse(ClipboardEx.GetData(ClipboardItemsName).AsString()) is TransferList transfer)
			{
				_reportProfiles.SelectRows(transfer.ListItems.Select(Import).ToList());
			}
		}
	}
}
