/*
 * Window for editing a target list. Open reuses a visible window already showing the same saved
 * list, or else opens a new window on a copy of the list. Saving accepts the changes on that copy,
 * reports its id to the optional callback and closes the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix;
using QuabeNix.General;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Targets
{
    sealed partial class TargetListWindow
    {
        Action<TargetListId> _callBackOnSave;

        TargetListWindow()
        {
            InitializeComponent();

            // Restores the saved window size from settings, and disposes the settings object
            // afterwards.
            using (var settings = this.Settings())
                settings.ReadWindowSize(this);
        }

        TargetListWindow(TargetListViewModel list) : this() { DataContext = list; }

        TargetListViewModel TargetList { get { return DataContext as TargetListViewModel; } }

        public static void Open(TargetListViewModel list, Action<TargetListId> callBackOnSave = null)
        {
            Prompt.ShowWaitPointer();

            TargetListWindow window = null;
            // Looks for an existing window only when called on the UI thread. Otherwise a new
            // window is always created.
            if (App.Current.CheckAccess())
                window = App.Current.Windows.OfType<TargetListWindow>().FirstOrDefault(item => item.TargetList.TargetListId != null && item.TargetList.TargetListId == list.TargetListId && item.IsVisible);

            if (window == null)
            {
                // Edits are made on a copy, not on the caller's instance.
                list = list.Clone();
                window = new TargetListWindow(list);
            }

            // Replaces any earlier callback, with null too, even on a reused window.
            window._callBackOnSave = callBackOnSave;

            window.Show();
            window.Activate();
        }

        /// <summary>
        /// Save stays disabled until the window has loaded and the list has a non-empty name.
        /// </summary>
        void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) { e.CanExecute = IsLoaded && StringExtensions.IsNotEmpty(TargetList.Name); }

        void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Prompt.ShowWaitPointer();

            TargetList.AcceptChanges();

            if (_callBackOnSave != null)
                _callBackOnSave(TargetList.TargetListId);

            this.Close(true);
        }

        void Window_Loaded(object sender, RoutedEventArgs e) { NameBox.Focus(); }
    }
}
