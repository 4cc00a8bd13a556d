/*
 * Dialog for choosing schedules, opened whenever ScheduleViewModel publishes a
 * prompt-for-schedules event; a static initializer subscribes to that event. Schedules already
 * attached are passed in and hidden from the list by ScheduleFilterMultiConverter. Save is enabled
 * only while the grid has a selection. SelectSchedules returns the selection after Save, or an
 * empty list otherwise, and the event handler adds it to the event's collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.General;

namespace QuabeNix.QuaneVik.Schedules
{
  public partial class SelectScheduleWindow
  {
    #region Constructors

    public SelectScheduleWindow(List<ScheduleViewModel> alreadyAttached)
    {
      AlreadyAttached = alreadyAttached;
      InitializeComponent();
      // The saved window size is restored after InitializeComponent has built the window.
      using (var settings = this.Settings())
      {
        settings.ReadWindowSize(this);
      }
    }

    #endregion

    #region Properties

    public List<ScheduleViewModel> AlreadyAttached { get; set; }

    private IEnumerable<ScheduleViewModel> SelectedSchedules
    {
      get
      {
        // ToList takes a snapshot, so the result does not follow later selection changes.
        return List.Grid.SelectedItems.OfType<ScheduleViewModel>().ToList();
      }
    }

    #endregion

    #region Methods

    [ViewModelEventInitializer]
    private static void ViewModelEventInitializer()
    {
      ScheduleViewModel.CommandHandlers.OnPromptForSchedules.Published += OnPromptForSchedules_Published;
    }

    #endregion

    #region Event Handlers

    private void Save_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = false;
      // Save stays disabled until the window is loaded, and also when reading the selection
      // throws; that exception is only logged at debug level.
      if (!IsLoaded)
      {
        return;
      }
      try
      {
        e.CanExecute = SelectedSchedules.IsNotEmpty();
      }
      catch (Exception ex)
      {
        Log.Current.Debug(ex);
        e.CanExecute = false;
      }
    }

    private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      try
      {
        Prompt.ShowWaitPointer();
        // Closing with true is what makes ShowDialog in SelectSchedules report success.
        this.Close(true);
      }
      catch (Exception ex)
      {
        Prompt.Warning(ex);
      }
    }

    private static void OnPromptForSchedules_Published(ScheduleViewModel.CommandHandlers.PromptForSchedulesEventArgs e)
    {
      e.Schedules.AddItems(SelectSchedules(e.AlreadyAttached));
    }

    public static IEnumerable<ScheduleViewModel> SelectSchedules(List<ScheduleViewModel> alreadyAttached)
    {
      var selected = new List<ScheduleViewModel>();
      var w = new SelectScheduleWindow(alreadyAttached);
      // Selected schedules are copied only when the dialog reports success; otherwise the empty
      // list is returned.
      if (w.ShowDialog(App.ActiveWindow))
      {
        selected.AddRange(w.SelectedSchedules);
      }
      return selected;
    }

    #endregion
  }
    
  #region Converters

  class ScheduleFilterMultiConverter : IMultiValueConverter
  {
    #region Implemented Interfaces

    #region IMultiValueConverter

    public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Two bound values are expected, the schedules view and the already-attached list; any other
      // count throws.
      if (values.Count() != 2)
      {
        throw new ArgumentNullException("values");
      }

      var schedules = values[0] as WatchCollectionView<ScheduleViewModel>;
      var alreadyAttached = values[1] as List<ScheduleViewModel>;

      // Example: schedules A, B and C with B attached gives A and C. If either value has the wrong
      // type or nothing is attached, the schedules come back unfiltered, which may be null.
      if (schedules != null && alreadyAttached != null && alreadyAttached.Any())
      {
        return schedules.Where(item => !alreadyAttached.Contains(item));
      }

      return schedules;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion

    #endregion
  }

  #endregion
}
