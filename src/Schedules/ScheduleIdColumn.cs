/*
 * Grid column bound to a schedule's ID that is the first sort column, ascending by default, and
 * gets its cell template from ScheduleListResources once it loads.
 */
using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;
using DevExpress.Data;
using DevExpress.Utils;

namespace QuabeNix.QuaneVik.Schedules
{
  class ScheduleIdColumn : TableGridColumn
  {
    #region Constructors

    public ScheduleIdColumn()
    {
      Loaded += This_Loaded;
      Binding      = new Binding(ScheduleViewModel.IdProperty.Name);
      Width        = 75;
      Header       = "ID";
      Name         = "ScheduleIdColumn";
      SortIndex    = 0;
      SortOrder    = ColumnSortOrder.Ascending;
      AllowSorting = DefaultBoolean.True;
    }

    #endregion

    #region Event Handlers

    private void This_Loaded(object sender, RoutedEventArgs e)
    {
      // The template is assigned on each Loaded event, not in the constructor.
      CellTemplate = ScheduleListResources.ScheduleIdColumn_CellTemplate;
    }

    #endregion
  }
}
