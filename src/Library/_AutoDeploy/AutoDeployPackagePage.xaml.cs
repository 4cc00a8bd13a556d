/*
 * Page for an auto-deploy package, with tabs for deployments, schedules and retries. Static
 * handlers hooked up in ViewModelEventInitializer answer "go to page" events from package,
 * schedule and deployment view models. Each handler first makes the main window show the package's
 * node if it is not already showing it. Then it checks that the current page really holds that
 * package's view model before it selects a tab and the wanted item. Reports use only the list on
 * the visible tab.
 */
using System.Collections.Generic;
using System.Windows;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Deployments;

namespace QuabeNix.QuaneVik.Library
{
    [PageControl(typeof(AutoDeployPackageViewModel))]
    public partial class AutoDeployPackagePage : IReportSourceProvider
    {
        private readonly object _printSourceLock = new object();

        public AutoDeployPackagePage()
        {
            InitializeComponent();
        }

        public static AutoDeployPackagePage CurrentMainWindowPage
        {
            get
            {
                // Null when the main window is showing a page of another type.
                return App.MainWindow.CurrentPage as AutoDeployPackagePage;
            }
        }

        /// <summary>
        /// Hides the base DataContext; null when the context is not an auto-deploy package.
        /// </summary>
        public new AutoDeployPackageViewModel DataContext
        {
            get { return base.DataContext as AutoDeployPackageViewModel; }
        }

        #region IPrintSourceProviderBase
        bool IPrintSourceProviderBase.CanPrint
        {
            get
            {
                var dataContext = DataContext;
                // Printing is allowed only once a context with a package is present, although no
                // print sources are returned.
                return dataContext != null && dataContext.Package != null;
            }
        }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get { return General.PrintableControl.EmptyPrintSources; }
        }
        #endregion

        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            get
            {
                var children = new List<IReportSourceProvider>();
                // Only the list on the selected tab is reported; if no known tab is selected, the
                // result is empty.
                if (Tabs.SelectedItem == DeploymentsTab)
                {
                    children.Add(DeploymentsList);
                }
                else if (Tabs.SelectedItem == SchedulesTab)
                {
                    children.Add(ScheduleList);
                }
                else if (Tabs.SelectedItem == RetryTab)
                {
                    children.Add(RetryList);
                }
                return children;
            }
        }

        private static void GoToPage(AutoDeploySchedulePackageViewModel schedule)
        {
            // The schedule's library package id finds the auto-deploy package; if there is none,
            // nothing happens.
            AutoDeployPackageViewModel package = AutoDeployPackageViewModel.Get(schedule.LibraryPackage.PackageId);
            if (package != null)
            {
                GoToPage(package);
                // The current page is read again after navigating, and the code acts only if that
                // page holds this exact view model.
                AutoDeployPackagePage page = CurrentMainWindowPage;
                if (page != null && ReferenceEquals(page.DataContext, package))
                {
                    if (page.IsLoaded)
                    {
                        page.Tabs.SelectedItem = page.SchedulesTab;
                        page.ScheduleList.ShowSchedule(schedule);
                    }
                    else
                    {
                        // On a page that has not loaded yet, the tab and schedule selection wait
                        // for Loaded. The handler removes itself, so it runs once.
                        RoutedEventHandler onLoaded = null;
                        onLoaded = (sender, args) =>
                        {
                            page.Loaded -= onLoaded;
                            page.Tabs.SelectedItem = page.SchedulesTab;
                            page.ScheduleList.ShowSchedule(schedule);
                        };
                        page.Loaded += onLoaded;
                    }
                }
            }
        }

        private static void GoToPage(AutoDeployPackageViewModel package)
        {
            AutoDeployPackagePage page = CurrentMainWindowPage;
            // Navigation happens only when the current page is missing or shows another package,
            // so an open page is not reloaded.
            if (page == null || !ReferenceEquals(page.DataContext, package))
            {
                App.MainWindow.GotoNode(package.Node);
            }
        }

        private static bool IsCurrentMainWindowPageForDeployment(DeploymentViewModel deployment)
        {
            // A deployment without a library package version has no auto-deploy page to match.
            LibraryPackageVersionViewModel version = deployment.LibraryPackageVersion;
            if (version != null)
            {
                AutoDeployPackageViewModel autoDeployPackage = AutoDeployPackageViewModel.Get(version.Package.Model.Id);
                if (autoDeployPackage != null)
                {
                    AutoDeployPackagePage page = CurrentMainWindowPage;
                    return page != null && ReferenceEquals(page.DataContext, autoDeployPackage);
                }
            }
            return false;
        }

        private static void OnGotoPage_Published(DeploymentViewModel deployment)
        {
            LibraryPackageVersionViewModel version = deployment.LibraryPackageVersion;
            if (version != null)
            {
                AutoDeployPackageViewModel autoDeployPackage = AutoDeployPackageViewModel.Get(version.Package.Model.Id);
                if (autoDeployPackage != null)
                {
                    GoToPage(autoDeployPackage);
                    AutoDeployPackagePage page = CurrentMainWindowPage;
                    if (page != null && ReferenceEquals(page.DataContext, autoDeployPackage))
                    {
                        // Unlike the schedule path, this does not wait for Loaded.
                        page.Tabs.SelectedItem = page.DeploymentsTab;
                        page.DeploymentsList.ShowDeployment(deployment);
                    }
                }
            }
        }

        private static void OnGotoSchedulePage_Published(DeploymentViewModel deployment)
        {
            // This first runs the deployment navigation, which selects the Deployments tab. It
            // then switches to the Schedules tab and shows the deployment's schedule.
            OnGotoPage_Published(deployment);

            // The page is read before the check, and the check reads the current page again before
            // the page is used.
            AutoDeployPackagePage page = CurrentMainWindowPage;
            if (IsCurrentMainWindowPageForDeployment(deployment))
            {
                page.Tabs.SelectedItem = page.SchedulesTab;
                // Looks up the schedule in the page's package by the deployment's schedule id.
                page.ScheduleList.ShowSchedule(page.DataContext.GetSchedule(deployment.Schedule.Id));
            }
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            // The two GoToPage overloads are chosen by each event's handler type: one for
            // packages, one for schedules.
            AutoDeployPackageViewModel.OnGotoPage.Published += GoToPage;
            AutoDeploySchedulePackageViewModel.CommandHandlers.OnGotoPage.Published += GoToPage;
            DeploymentViewModel.CommandHandlers.OnGotoPage.Published += OnGotoPage_Published;
            DeploymentViewModel.CommandHandlers.OnGotoSchedulePage.Published += OnGotoSchedulePage_Published;
        }
    }
}
