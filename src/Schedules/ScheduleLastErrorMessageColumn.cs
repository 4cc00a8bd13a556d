/*
 * Grid column that shows a schedule's LastError text, 300 wide. Its display template is taken from
 * the shared schedule list resources once the column loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Schedules {
	public class ScheduleLastErrorMessageColumn : TableGridColumn {
		public ScheduleLastErrorMessageColumn() {
			Loaded += This_Loaded;

			Binding = new Binding(ScheduleViewModel.LastErrorProperty.Name);

			Name = "LastErrorMessageColumn";
			Header = "Last Error";
			Width = 300;
		}

		private void This_Loaded(object sender, RoutedEventArgs e) {
			DisplayTemplate = ScheduleListResources.ScheduleLastErrorMessageColumn_DisplayTemplate;
		}
	}
}
