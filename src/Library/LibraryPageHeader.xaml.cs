/*
 * Header control for library pages. It exposes the filter box, the selected packages and an
 * updates-link flag as dependency properties. Changes to ShowUpdatesLink are passed on to an
 * instance event, so listeners need not watch the dependency property themselves.
 */
using System.Diagnostics;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.General;

namespace QuabeNix.QuaneVik.Library
{
    public partial class LibraryPageHeader
    {
        /// <summary>
        /// Registered with a null default; the constructor fills it with the editor declared in
        /// markup.
        /// </summary>
        [NotNull] public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register("FilterBox", typeof(FilterBox), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(null));
        [NotNull] public static readonly DependencyProperty SelectedPackagesProperty = DependencyProperty.Register("SelectedPackages", typeof(SelectedLibraryPackagesCollection), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Defaults to true, and its change callback raises ShowUpdatesLinkChanged on the instance
        /// that changed.
        /// </summary>
        [NotNull] public static readonly DependencyProperty ShowUpdatesLinkProperty = DependencyProperty.Register("ShowUpdatesLink", typeof(bool), typeof(LibraryPageHeader), new FrameworkPropertyMetadata(true, OnShowUpdatesLinkChanged));

        public bool ShowUpdatesLink
        {
            [DebuggerStepThrough] get { return (bool)GetValue(ShowUpdatesLinkProperty); }
            [DebuggerStepThrough] set { SetValue(ShowUpdatesLinkProperty, value); }
        }

        public event DependencyPropertyChangedEventHandler ShowUpdatesLinkChanged;

        private static void OnShowUpdatesLinkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The handler is read into a local so the null check and the call use the same
            // delegate.
            DependencyPropertyChangedEventHandler handler = ((LibraryPageHeader)d).ShowUpdatesLinkChanged;
            if (handler != null)
            {
                handler(d, e);
            }
        }

        public static LibraryPageHeader Current
        {
            // Searches the main window for the first LibraryPageHeader through the application
            // dispatcher and returns whatever the search finds.
            get { return App.Current.Dispatcher.SafeInvokeWait(() => App.MainWindow.FindChild<LibraryPageHeader>(null)); }
        }

        public LibraryPageHeader()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates FilterBoxEditor.
            FilterBox = FilterBoxEditor;
        }

        public FilterBox FilterBox
        {
            [DebuggerStepThrough] get { return (FilterBox)GetValue(FilterBoxProperty); }
            [DebuggerStepThrough] set { SetValue(FilterBoxProperty, value); }
        }

        public SelectedLibraryPackagesCollection SelectedPackages
        {
            [DebuggerStepThrough] get { return (SelectedLibraryPackagesCollection)GetValue(SelectedPackagesProperty); }
            [DebuggerStepThrough] set { SetValue(SelectedPackagesProperty, value); }
        }
    }
}
