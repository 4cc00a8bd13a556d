/*
 * Panel for editing a schedule detail report definition; on load it focuses the name box and
 * selects its text, so typing replaces the old name.
 */
using System;
using System.Windows;

using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Reports
{
	[ReportSourcePanel(typeof(ScheduleDetailReportDefinitionViewModel))]
	public partial class ScheduleReportDefinitionPanel
	{
		public ScheduleReportDefinitionPanel()
		{
			InitializeComponent();
		}

		private void DetailReportWindow_OnLoaded(Object sender, RoutedEventArgs e)
		{
			NameBox.Focus();
			NameBox.SelectAll();
		}
	}
}
