/*
 * Grid control that lists retry queue packages and keeps the user's selection in one collection. A
 * static helper lets other code read that selection from any thread by finding the list in the
 * main window. Custom sorting orders the next-try, time-elapsed and remaining-tries columns by
 * their values and leaves other columns to the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using QuabeNix.Commands;
using QuabeNix.DevEx;
using QuabeNix.General;
using QuabeNix.Output;
using DevExpress.Xpf.Grid;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik
{
    public partial class RetryQueueList
    {
        /// <summary>
        /// One instance for the control's lifetime. SelectedPackages hands out this same object.
        /// </summary>
        [NotNull] readonly RetryQueuePackageCollection _selectedPackages = new RetryQueuePackageCollection();

        public RetryQueueList()
        {
            InitializeComponent();

            // Binds the grid's print title to this control's PrintTitle property.
            BindingOperations.SetBinding(List, OutputManager.TitleProperty, new Binding("PrintTitle") { Source = this });
        }

        public RetryQueuePackageCollection SelectedPackages
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _selectedPackages; }
        }

        protected override BindingFlags BindingOptions { get { return BindingFlags.None; } }

        /// <summary>
        /// Only the grid is printed.
        /// </summary>
        protected override IEnumerable<System.Windows.DependencyObject> PrintableChildren { get { return new[] { List }; } }

        public static IEnumerable<RetryQueuePackageViewModel> GetCurrentSelected()
        {
            // Dispatcher.Invoke blocks the calling thread until the UI thread has run this method
            // and returned its result.
            if (!App.Current.Dispatcher.CheckAccess())
                return App.Current.Dispatcher.Invoke(new Func<IEnumerable<RetryQueuePackageViewModel>>(GetCurrentSelected));

            var retryQueueList = App.MainWindow.FindChild<RetryQueueList>();
            if (retryQueueList != null)
                return retryQueueList.SelectedPackages;
            // Returns an empty list when the main window has no retry queue list, so callers never
            // get null.
            return new List<RetryQueuePackageViewModel>();
        }

        void GridControl_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            var row1 = List.Grid.GetRowByListIndex(e.ListSourceRowIndex1) as RetryQueuePackageViewModel;
            var row2 = List.Grid.GetRowByListIndex(e.ListSourceRowIndex2) as RetryQueuePackageViewModel;
            // Leaving the event unhandled makes the grid fall back to its default comparison for
            // these rows.
            if (row1 == null || row2 == null)
                return;

            if (e.Column == nextTryColumn)
            {
                // For example, if row1 has the later NextTry the result is 1, and equal values
                // give 0. Handled tells the grid to use this Result.
                e.Result = row1.NextTry > row2.NextTry ? 1 : (row1.NextTry < row2.NextTry ? -1 : 0);
                e.Handled = true;
                return;
            }

            if (e.Column == TimeElapsedColumn)
            {
                e.Result = row1.TimeElapsed > row2.TimeElapsed ? 1 : (row1.TimeElapsed < row2.TimeElapsed ? -1 : 0);
                e.Handled = true;
                return;
            }

            // Columns other than these three are left unhandled and sort in the default way.
            if (e.Column == RemainingTriesColumn)
            {
                e.Result = row1.RemainingTries > row2.RemainingTries ? 1 : (row1.RemainingTries < row2.RemainingTries ? -1 : 0);
                e.Handled = true;
            }
        }
    }
}
