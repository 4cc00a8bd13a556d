/*
 * Package grid for the schedule held in DataContext. Dropping dragged rows moves the selected
 * packages to the drop position through the schedule's Move command. When the schedule finishes
 * attaching packages, the grid selects them. That subscription follows DataContext changes, so
 * only the current schedule can change the grid's selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.DragDrop;

namespace QuabeNix.QuaneVik.Schedules
{
  public partial class SchedulePackagesControl : AAUserControl
  {
    #region Fields

    /// <summary>
    /// One instance for the control's lifetime; the drop handler passes it as the set of packages
    /// to move.
    /// </summary>
    private readonly SelectedPackageDetailsCollection _selectedPackages = new SelectedPackageDetailsCollection();

    #endregion

    #region Constructors

    public SchedulePackagesControl()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    public SelectedPackageDetailsCollection SelectedPackages
    {
      get
      {
        return _selectedPackages;
      }
    }

    [CanBeNull]
    private ScheduleViewModel Schedule
    {
      get
      {
        return DataContext as ScheduleViewModel;
      }
    }

    #endregion

    #region Methods

    private void AttachToPackagesFinished(IEnumerable<PackageViewModel> packages)
    {
      PackageGrid.SelectRows(packages);
    }

    #endregion

    #region Event Handlers

    private void GridDragDropManager_OnDrop(object sender, GridDropEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        // The drop is marked handled first, so it stays handled even when the checks below return
        // early or the move fails.
        e.Handled = true;
        var schedule = DataContext as ScheduleViewModel;
        // A drop with no schedule, or one on no target, a header or a group row, changes nothing.
        if (schedule == null || e.DropTargetType == DropTargetType.None || e.DropTargetType == DropTargetType.Header || e.DropTargetType == DropTargetType.Group)
        {
          return;
        }
        var index = e.TargetRowHandle;
        // Dropping after a row inserts below it: target row handle 3 with After gives index 4,
        // while other target types keep 3.
        if (e.DropTargetType == DropTargetType.After)
        {
          index++;
        }
        // Process the dragged data
        schedule.Commands.Move(SelectedPackages, index);
      }
      catch (Exception ex)
      {
        Prompt.Warning(ex);
      }
    }

    private void SchedulePackagesControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var oldSchedule = e.OldValue as ScheduleViewModel;
      if (oldSchedule != null)
      {
        // Removing the old schedule's handler stops it from selecting rows in this grid once the
        // control shows another schedule.
        oldSchedule.Commands.AttachToPackagesFinished.Unsubscribe(AttachToPackagesFinished);
      }
      if (Schedule != null)
      {
        Schedule.Commands.AttachToPackagesFinished.Subscribe(AttachToPackagesFinished);
      }
    }

    #endregion
  }
}
