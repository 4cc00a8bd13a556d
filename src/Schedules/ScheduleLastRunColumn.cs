/*
 * Grid column that shows a schedule's LastRunElapsedDisplay value but sorts rows by LastRunElapsed
 * through a custom comparer. Its cell template is applied on load.
 */
using System;
using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;

namespace QuabeNix.QuaneVik.Schedules {
	public class ScheduleLastRunColumn : TableGridColumn {
		public ScheduleLastRunColumn() {
			Loaded += This_Loaded;

			Binding = new Binding(ScheduleViewModel.LastRunElapsedDisplayProperty.Name);

			Name = "LastRunColumn";
			Header = "Last Run";
			Width = 120;
			SortMode = ColumnSortMode.Custom;
			CustomColumnSort.Published += OnCustomColumnSort;
		}

		private void This_Loaded(object sender, RoutedEventArgs e) {
			CellTemplate = ScheduleListResources.ScheduleLastRunColumn_CellTemplate;
		}

		private void OnCustomColumnSort(object? sender, CustomColumnSortEventArgs e) {
			var row1 = ((GridControl)View.Grid).GetRowByListIndex(e.ListSourceRowIndex1) as ScheduleViewModel;
			var row2 = ((GridControl)View.Grid).GetRowByListIndex(e.ListSourceRowIndex2) as ScheduleViewModel;

			if (row1 != null && row2 != null) {
				// The comparison is negated. For elapsed values 5 and 10, CompareTo gives -1 and
				// Result becomes 1, so 10 comes first in an ascending sort. Rows that aren't
				// schedules leave the result unhandled, so default sorting applies.
				e.Result = -row1.LastRunElapsed.CompareTo(row2.LastRunElapsed);
				e.Handled = true;
			}
		}
	}
}
