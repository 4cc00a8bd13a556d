/*
 * Page that shows one package view model, keeps a cached print source for it, and routes
 * navigation requests to its deployments, schedules and retry-queue tabs. The read-only Package
 * property mirrors the DataContext, and each change of it disposes and clears the cached print
 * source, which PrintSources rebuilds lazily under a lock on the next access. Static handlers
 * subscribed in ViewModelEventInitializer react to view-model events by finding the page the main
 * window currently shows, navigating to the package if needed, and then selecting a tab and item.
 * Export writes the package node's definition to an .xml file chosen through a save dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using QuabeNix;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.DevEx;
using QuabeNix.Dialogs;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Commands;
using QuabeNix.QuaneVik.Deployments;
using QuabeNix.QuaneVik.Reports;

namespace QuabeNix.QuaneVik.Packages
{
    [PageControl(typeof(PackageViewModel))]
    internal sealed partial class PackagePage : AAUserControl, IReportSourceProvider
    {
        #region Constructors
        public PackagePage()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null when the main window shows no page or a page of another type; the static handlers
        /// use this to decide whether any page can be driven.
        /// </summary>
        public static PackagePage CurrentMainWindowPage { get { return App.MainWindow.CurrentPage as PackagePage; } }
        public PackageViewModel Package
        {
            // Reads through the public DependencyProperty but writes through the private key,
            // because the property is registered read-only; only the DataContext handler sets it.
            get { return (PackageViewModel)GetValue(PackageProperty); }
            private set { SetValue(_packageProperty, value); }
        }
        public static DependencyProperty PackageProperty { get { return _packageProperty.DependencyProperty; } }
        /// <summary>
        /// Printing stays unavailable until the DataContext is a PackageViewModel.
        /// </summary>
        bool IPrintSourceProviderBase.CanPrint { get { return Package != null; } }
        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get
            {
                // Shares the lock with InvalidatePrintSource so a rebuild and a dispose cannot
                // interleave; the live collection is returned, so after invalidation callers
                // holding it see it emptied.
                lock (_printSourceLock)
                {
                    // Builds the single print source only when the cache is empty, so repeated
                    // requests reuse one report until the package changes.
                    if (_printSource.IsEmpty()) _printSource.Add(CreatePrintSource());
                    return _printSource;
                }
            }
        }
        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            get
            {
                var providers = new List<IReportSourceProvider>();

                // Only the list on the selected tab contributes a report provider; with any other
                // tab selected the result is an empty list.
                if (Tabs.SelectedItem == DeploymentsTab) providers.Add(DeploymentsList);
                else if (Tabs.SelectedItem == SchedulesTab) providers.Add(SchedulesList);
                else if (Tabs.SelectedItem == RetryTab) providers.Add(RetryQueueList);

                return providers;
            }
        }
        #endregion

        #region Methods
        private PackageReportSourceViewModel CreatePrintSource()
        {
            // The report data set holds just this one package, so the report covers the current
            // page only.
            var dataSource = new PackagesReportDataSet(new[] { Package });
            var document = new PackagesXtraReport(dataSource);
            var reportSource = new PackageReportSource(this, document, Package.Model);
            return new PackageReportSourceViewModel(reportSource);
        }

        private void Export_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled keeps it from reaching other command bindings further up
            // the tree.
            e.CanExecute = IsLoaded && IsVisible && IsEnabled;
            e.Handled = true;
        }

        private void Export_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Prompt.ShowWaitPointer();
            try
            {
                using (UISettings settings = this.Settings())
                {
                    var saveDialog = new SaveDialog(settings, "Export");
                    saveDialog.FileTypes.Add(_packageDefinitionFileType);

                    // The package name is offered as the default file name; an empty path means
                    // the dialog was cancelled and nothing is exported.
                    var path = saveDialog.SelectFile(Package.Name, "");
                    if (path.IsNotEmpty())
                    {
                        Prompt.ShowWaitPointer();
                        OnExportFile(saveDialog.SelectedFileType, path);
                    }
                }

                // Reached only when no exception was thrown; after a failure the warning is shown
                // and the command stays unhandled.
                e.Handled = true;
            }
            catch (Exception error)
            {
                Prompt.Warning(error);
            }
        }

        public void GotoDeploymentsTab()
        {
            Tabs.SelectedItem = DeploymentsTab;
        }

        private static void GoToPage(PackageViewModel package)
        {
            var page = CurrentMainWindowPage;
            // Navigates only when the main window is not on a PackagePage or shows a different
            // package, so an already-open page is not reloaded.
            if ((page == null) || (page.DataContext != package)) App.MainWindow.GotoNode(package.Node);
        }

        public void GotoRetryQueueTab()
        {
            Tabs.SelectedItem = RetryTab;
        }

        public void GotoSchedule(ScheduleViewModel schedule)
        {
            SchedulesTab.IsSelected = true;
            SchedulesList.SelectedSchedule = schedule;
        }

        public void GotoSchedules(IEnumerable<ScheduleViewModel> schedules)
        {
            SchedulesTab.IsSelected = true;
            SchedulesList.List.GotoSchedules(schedules.ToArray());
        }

        public void GotoSchedulesTab()
        {
            Tabs.SelectedItem = SchedulesTab;
        }

        private void InvalidatePrintSource()
        {
            lock (_printSourceLock)
            {
                // Each cached source is disposed before the collection is cleared, so the next
                // PrintSources access builds a fresh one for the new package.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
            }
        }

        private static void OnDuplicateSchedulesFinished_Published(IEnumerable<ScheduleViewModel> schedules)
        {
            var page = CurrentMainWindowPage;
            // If the main window is not showing a package page, the duplicated schedules are not
            // shown anywhere.
            if (page != null) page.GotoSchedules(schedules);
        }

        private void OnExportFile(DialogFileType fileType, string fileName)
        {
            try
            {
                // Only the package-definition type, compared by reference with the shared static
                // instance, writes anything; any other selected type is ignored.
                if (fileType == _packageDefinitionFileType)
                {
                    Prompt.ShowWaitPointer();

                    var data = Exporter.Export(AppInfo.Executing, Package.Node);
                    data.Save(fileName);
                }
            }
            catch (Exception error)
            {
                Prompt.Warning(error);
            }
        }

        private static void OnGotoPage_Published(DeploymentViewModel deployment)
        {
            var package = deployment.Package;
            // Deployments without a package are ignored.
            if (package != null)
            {
                GoToPage(package);

                var page = CurrentMainWindowPage;
                // Rechecked after GoToPage so tabs are touched only once the main window really
                // shows this package; if navigation leaves another page in place, nothing more
                // happens.
                if ((page != null) && (page.DataContext == package))
                {
                    page.Tabs.SelectedItem = page.DeploymentsTab;
                    page.DeploymentsList.ShowDeployment(deployment);
                }
            }
        }

        private static void OnGotoSchedulePage_Published(DeploymentViewModel deployment)
        {
            // Runs the deployment navigation first, so the deployment is also selected in the
            // deployments list before the schedules tab replaces it as the visible tab.
            OnGotoPage_Published(deployment);

            var page = CurrentMainWindowPage;
            if ((page != null) && (page.DataContext == deployment.Package))
            {
                page.Tabs.SelectedItem = page.SchedulesTab;
                page.SchedulesList.ShowSchedule(deployment.Schedule);
            }
        }

        private static void OnPackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var page = d as PackagePage;
            // Change notifications for other object types are ignored.
            if (page == null) return;

            page.InvalidatePrintSource();
        }

        private void PackagePage_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not a PackageViewModel sets Package to null, which disables
            // printing and, through OnPackageChanged, discards the cached print source.
            Package = e.NewValue as PackageViewModel;
        }

        public void ShowDeployment(DeploymentViewModel deployment)
        {
            DeploymentsTab.IsSelected = true;
            DeploymentsList.ShowDeployment(deployment);
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            // The handlers are static, so they are not tied to any page instance and find their
            // target through CurrentMainWindowPage each time.
            PackageViewModel.OnDuplicateSchedulesFinished.Published += OnDuplicateSchedulesFinished_Published;

            DeploymentViewModel.CommandHandlers.OnGotoPage.Published += OnGotoPage_Published;
            DeploymentViewModel.CommandHandlers.OnGotoSchedulePage.Published += OnGotoSchedulePage_Published;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Shared by the save dialog and OnExportFile, which matches the selected type against this
        /// exact instance.
        /// </summary>
        private static readonly DialogFileType _packageDefinitionFileType = new DialogFileType("Package Definition", new[] { ".xml" });

        /// <summary>
        /// Holds at most one entry, because PrintSources adds only when it is empty, always under
        /// _printSourceLock.
        /// </summary>
        private readonly Collection<PackageReportSourceViewModel> _printSource = new Collection<PackageReportSourceViewModel>();
        private readonly object _printSourceLock = new object();

        [NotNull]
        private static readonly DependencyPropertyKey _packageProperty = DependencyProperty.RegisterReadOnly("Package", typeof(PackageViewModel), typeof(PackagePage), new FrameworkPropertyMetadata(null, OnPackageChanged));
        #endregion
    }
}
