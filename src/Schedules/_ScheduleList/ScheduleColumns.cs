/*
 * Two preset grid columns for the schedule list: a narrow Enabled check column that starts hidden,
 * and a wide Trigger column that shows each schedule's display text and sorts by value.
 */
using System;
using System.Windows;
using System.Windows.Data;

using QuabeNix.DevEx;

using DevExpress.XtraGrid;

namespace QuabeNix.QuaneVik.Schedules
{
	public class ScheduleEnabledColumn : GridColumnBoolean
	{
		public ScheduleEnabledColumn()
		{
			Loaded += This_Loaded;

			Width = 25;
			// The binding path comes from the registered property's name, not from a literal
			// string.
			Binding = new Binding(ScheduleViewModel.IsEnabledProperty.Name);
			Name = "EnabledColumn";
			Header = "Enabled";
			Visible = false;
		}

		private void This_Loaded(Object sender, RoutedEventArgs e)
		{
			// The cell template is taken from the shared resources only once the column has
			// loaded, not in the constructor.
			CellTemplate = ScheduleListResources.ScheduleEnabledColumn_CellTemplate;
		}
	}

	public class ScheduleTriggerColumn : TableGridColumn
	{
		public ScheduleTriggerColumn()
		{
			Width = 300;
			Binding = new Binding(ScheduleViewModel.DisplayTextProperty.Name);
			Name = "DisplayTextColumn";
			Header = "Trigger";
			SortMode = ColumnSortMode.Value;
		}
	}
}
