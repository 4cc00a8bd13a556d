/*
 * Grid selection collection of schedule view models that turns on logging of selection changes.
 */
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Schedules
{
  public class SelectedSchedulesCollection : TableGridSelectedObjects<ScheduleViewModel>
  {
    #region Constructors

    public SelectedSchedulesCollection()
    {
      LogSelectionChanged = true;
    }

    #endregion
  }
}
