/*
 * Grid column that shows a schedule's next-run text but sorts by the underlying NextRunElapsed
 * value through its own comparer, and gets its cell template once it loads.
 */
using System;
using System.Windows;
using System.Windows.Data;
using QuabeNix.DevEx;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;

namespace QuabeNix.QuaneVik.Schedules
{
  public class ScheduleNextRunColumn : TableGridColumn
  {
    #region Constructors

    public ScheduleNextRunColumn()
    {
      Loaded += This_Loaded;
      Binding      = new Binding(ScheduleViewModel.NextRunElapsedDisplayProperty.Name);
      Name         = "NextRunColumn";
      Header       = "Next Run";
      Width        = 120;
      // In custom sort mode the grid calls OnCustomColumnSort for each pair of rows instead of
      // comparing the displayed strings.
      SortMode     = ColumnSortMode.Custom;
      AllowSorting = DevExpress.Utils.DefaultBoolean.True;
      CustomColumnSort.Published += OnCustomColumnSort;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Rows are found by list source index; a row that isn't a schedule counts as having no
    /// next-run value.
    /// </summary>
    private void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      var first  = ((GridControl)View.Grid).GetRowByListIndex(e.ListSourceRowIndex1) as ScheduleViewModel;
      var second = ((GridControl)View.Grid).GetRowByListIndex(e.ListSourceRowIndex2) as ScheduleViewModel;
      var t1     = first == null ? null : first.NextRunElapsed;
      var t2     = second == null ? null : second.NextRunElapsed;

      // With a null on either side, only t1 set gives 1, only t2 set gives -1, and two nulls give
      // 0, so in ascending order rows without a time come before rows with one.
      if (!t1.HasValue || !t2.HasValue)
      {
        e.Result = t1.HasValue ? 1 : -1;
        if (t1 == t2)
        {
          e.Result = 0;
        }

        e.Handled = true;
        return;
      }

      // CompareTo sorts correctly but we want to sort in reverse order
      e.Result = -t1.CompareTo(t2);
      e.Handled = true;
    }

    private void This_Loaded(object sender, RoutedEventArgs e)
    {
      CellTemplate = ScheduleListResources.ScheduleNextRunColumn_CellTemplate;
    }

    #endregion
  }
}
