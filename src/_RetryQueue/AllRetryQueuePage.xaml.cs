/*
 * Page shown for a RetryQueueViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNix.QuaneVik
{
    [PageControl(typeof(RetryQueueViewModel))]
    [UsedImplicitly]
    public partial class AllRetryQueuePage
    {
        public AllRetryQueuePage() { InitializeComponent(); }

        /// <summary>
        /// Null when the main window is showing another kind of page.
        /// </summary>
        public static AllRetryQueuePage CurrentMainWindowPage { get { return App.MainWindow.CurrentPage as AllRetryQueuePage; } }

        /// <summary>
        /// Hides the base DataContext with a typed view. It is null when the data is of any other
        /// type.
        /// </summary>
        RetryQueueViewModel DataContext { get { return base.DataContext as RetryQueueViewModel; } }
    }
}
