/*
 * Text grid column that shows a schedule's name, bound by the view model's Name property name.
 */
using System.Windows.Data;
using QuabeNix.DevEx;

namespace QuabeNix.QuaneVik.Schedules
{
  public class ScheduleNameColumn : GridColumnText
  {
    #region Constructors

    public ScheduleNameColumn()
    {
      Width        = 150;
      Binding      = new Binding(ScheduleViewModel.NameProperty.Name);
      Name         = "NameColumn";
      Header       = "Name";
    }

    #endregion

  }
}
