/*
 * Grid column showing how many targets a schedule has, bound to the Targets.Count path rather than
 * to a view model property name.
 */
using System.Windows.Data;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Schedules
{
  public class ScheduleTargetCountColumn : TableGridColumn
  {
    #region Constructors

    public ScheduleTargetCountColumn()
    {
      Binding = new Binding("Targets.Count");
      Header  = "Targets";
      Name    = "TargetCountColumn";
      Width   = 60;
    }

    #endregion
  }
}
