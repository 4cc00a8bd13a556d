/*
 * Lists the schedules of the AutoDeployPackageViewModel in its data context and builds print
 * sources for the selected schedules: a library-package report of the current versions of their
 * auto-deploy packages, and a schedule report. The sources are cached in _printSource and built
 * lazily when PrintSources is read. Each selection change, each AutoDeploySchedulePackage update,
 * and a change to a selected schedule's download-pending or latest-version display disposes and
 * clears them. On data-context change, the previous schedules reset their current package, and the
 * new package's schedules are bound and given the package, as are the resource converters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

using QuabeNix.Containers;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.QuaneVik.Schedules;
using QuabeNix.Reports;

using ComponentModelExtensions = QuabeNix.ComponentModelExtensions;

namespace QuabeNix.QuaneVik.Library
{
    public partial class AutoDeployPackageScheduleList : PrintableControl
    {
        /// <summary>
        /// Cache of built report sources; when it is empty, the next PrintSources read rebuilds it.
        /// Entries are disposed on invalidation.
        /// </summary>
        private readonly Collection<ReportSourceViewModel> _printSource = new Collection<ReportSourceViewModel>();
        private readonly ViewModelDictionary<ScheduleId, ScheduleViewModel> _schedules = new ViewModelDictionary<ScheduleId, ScheduleViewModel>();
        /// <summary>
        /// Schedules that were given SetCurrentPackage, kept so they can be reset on the next
        /// data-context change even after _schedules is rebound.
        /// </summary>
        private List<ScheduleViewModel> _currentSchedules=new List<ScheduleViewModel>();

        public AutoDeployPackageScheduleList()
        {
            InitializeComponent();
            // Keeps the per-schedule PropertyChanged subscriptions in line with the selection.
            List.SelectedSchedules.Changed.Subscribe(SelectedSchedulesChanged);
            AutoDeploySchedulePackage.Updated.Subscribe(InvalidatePrintSource);
        }

        public WatchCollectionView<ScheduleViewModel> Schedules
        {
            get
            {
                return _schedules.Values;
            }
        }

        public SelectedSchedulesCollection SelectedSchedules
        {
            get
            {
                return List.SelectedSchedules;
            }
        }

        protected override BindingFlags BindingOptions
        {
            get
            {
                return BindingFlags.Properties;
            }
        }

        public override bool CanPrint
        {
            get
            {
                return true;
            }
        }

        public override IEnumerable<IPrintSource> PrintSources
        {
            get
            {
                // Builds only when the cache is empty and no selected schedule has a download
                // pending; while one is pending, the empty cache is returned. With no selection,
                // both creators return null, so the result stays empty and a later read tries
                // again.
                if (_printSource.IsEmpty() && !SelectedSchedules.Any(item => item.AutoDeployDownloadPending))
                {
                    LibraryPackageReportSourceViewModel libraryPackagePrintSource = CreateLibraryPackagePrintSource();
                    if (libraryPackagePrintSource != null)
                    {
                        _printSource.Add(libraryPackagePrintSource);
                    }

                    ScheduleReportSourceViewModel schedulePrintSource = CreateSchedulePrintSource();
                    if (schedulePrintSource != null)
                    {
                        _printSource.Add(schedulePrintSource);
                    }
                }

                return _printSource;
            }
        }

        protected override IEnumerable<System.Windows.DependencyObject> PrintableChildren
        {
            get
            {
                return new[] { List.View };
            }
        }

        private void AutoDeployPackageScheduleList_OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Resets before rebinding; a null or non-package data context leaves no schedule
            // marked with a package.
            _currentSchedules.ForEach(item => item.ResetCurrentPackage());
            _currentSchedules.Clear();

            var package = e.NewValue as AutoDeployPackageViewModel;
            if (package != null)
            {
                // Binds by ScheduleId, mapping each package schedule to the shared
                // ScheduleViewModel for that id; the converters in the control's and popup menu's
                // resources receive the same package.
                _schedules.BindTo(package.Schedules, item => item.ScheduleId, item => ScheduleViewModel.Get(item.ScheduleId));
                ((ScheduleToAutoDeployConverter)FindResource("ScheduleConverter")).Package = package;
                ((ScheduleToAutoDeployConverter)PopupMenu.FindResource("ScheduleConverter")).Package = package;
                ((ScheduleListToApprovalTextConverter)PopupMenu.FindResource("ApprovalTextConverter")).Package = package;

                // Each bound schedule is told the package and recorded so it can be reset later.
                _schedules.ForEach(item => item.Value.SetCurrentPackage(package));
                _currentSchedules.AddRange(_schedules.Values);
            }
        }

        private LibraryPackageReportSourceViewModel CreateLibraryPackagePrintSource()
        {
            if (!SelectedSchedules.Any())
            {
                return null;
            }

	        // Flattens every selected schedule's schedule-packages into their CurrentVersion; for
	        // example, two schedules with 2 and 1 packages give 3 versions.
	        var approvedVersions = SelectedSchedules.SelectMany(item => item.AutoDeploySchedulePackages).Select(item => item.CurrentVersion).ToList();
            // Keeps only versions whose PackageId resolves through LibraryPackageViewModel.Get;
            // the query is deferred and runs only when enumerated.
            var approvedPackages = from item in approvedVersions.Select(item => LibraryPackageViewModel.Get(item.PackageId)) where item != null select item.Model;
	        var report = new LibraryPackagesXtraReport(new LibraryPackageReportDataSet(approvedVersions));
			return new LibraryPackageReportSourceViewModel(new LibraryPackageReportSource(this, report, approvedPackages));
        }

        private ScheduleReportSourceViewModel CreateSchedulePrintSource()
        {
            // Returns null with no selection, so PrintSources leaves this source out.
            if (!SelectedSchedules.Any())
            {
                return null;
            }

            return new ScheduleReportSourceViewModel(new ScheduleReportSource(this, new SchedulesXtraReport(SelectedSchedules), SelectedSchedules.Select(item => item.Model)));
        }

        private void InvalidatePrintSource()
        {
            // Disposes before clearing, so discarded sources are released; the next PrintSources
            // read rebuilds them.
            _printSource.ForEach(ps => ps.Dispose());
            _printSource.Clear();
        }

        private void ScheduleViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A download-pending change reopens the auto-deploy package of each schedule-package
            // whose current version has one, skipping the others, and then invalidates the cache.
            if (e.HasProperty(ScheduleViewModel.AutoDeployDownloadPendingProperty.Name))
            {
                var item = sender as ScheduleViewModel;
                if (item == null)
                {
                    return;
                }

                item.AutoDeploySchedulePackages.ForEach(packageSchedule =>
                {
                    if (packageSchedule.CurrentVersion == null || packageSchedule.CurrentVersion.AutoDeployPackage == null)
                    {
                        return;
                    }

                    packageSchedule.CurrentVersion.AutoDeployPackage.Reopen();
                });

                InvalidatePrintSource();
            }

            // Checked independently; a change to the latest-version display only invalidates the
            // cache.
            if (e.HasProperty(ScheduleViewModel.LatestVersionDisplayProperty.Name))
            {
                InvalidatePrintSource();
            }
        }

        private void SelectedSchedulesChanged(object sender, WatchListChangeEventArgs<ScheduleViewModel> e)
        {
            // Moves the PropertyChanged subscription from the deselected schedule to the newly
            // selected one, so only selected schedules are watched.
            if (e.HasOldItem)
            {
                e.OldItem.PropertyChanged.Unsubscribe(ScheduleViewModelPropertyChanged);
            }

            if (e.HasNewItem)
            {
                e.NewItem.PropertyChanged.Subscribe(ScheduleViewModelPropertyChanged);
            }

            InvalidatePrintSource();
        }

        public void ShowSchedule(AutoDeploySchedulePackageViewModel schedule)
        {
            // Selects the list item that holds the shared ScheduleViewModel for the schedule's
            // ScheduleId.
            List.SelectedItem = ScheduleViewModel.Get(schedule.ScheduleId);
        }
    }
}
