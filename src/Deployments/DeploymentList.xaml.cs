/*
 * Code-behind for a WPF control that lists deployments in a grid and backs its commands: abort,
 * delete, redeploy, redeploy to failed computers, and open the status window. Each CanExecute
 * handler starts disabled, returns early while the control isn't loaded, and treats any exception
 * as disabled after logging it at debug level. Selection changes restart a one-shot timer, whose
 * tick rebuilds the single print source from the current selection. When the app refreshes, the
 * Unloading handler saves the ids of the selected and focused rows, and the Loading handler finds
 * them again by id. Text blocks showing a package name are tracked so their visibility bindings
 * can be rebuilt whenever Package changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Diagnostics;
using QuabeNix.Authentication;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Packages;
using QuabeNix.Converters;
using QuabeNix.General;

namespace QuabeNix.QuaneVik.Deployments {
    internal sealed partial class DeploymentList: PrintableControl {
        public DeploymentList() {
            // FixupBindings reads named elements, so it must run after InitializeComponent has
            // created them.
            InitializeComponent();
            FixupBindings();
            // The timer is set up before the first StartUpdatePrintSource call, so even the first
            // rebuild waits the 0.1 second one-shot interval.
            _delayedUpdatePrintSource.TickOnce = true;
            _delayedUpdatePrintSource.Interval = TimeSpan.FromSeconds(0.1);
            _delayedUpdatePrintSource.Tick.Published += (sender, e) => UpdatePrintSource();
            // Builds an initial print source even though the selection is still empty at this
            // point.
            StartUpdatePrintSource();
            // Every change restarts the delay, so a burst of selection changes leads to one
            // rebuild 0.1 seconds after the last change.
            _selectedDeployments.Changed.Subscribe((sender, args) => StartUpdatePrintSource());
        }

        private readonly SafeDispatcherTimer _delayedUpdatePrintSource = new SafeDispatcherTimer();
        /// <summary>
        /// Holds the package-name text blocks that are currently loaded. Entries are added in
        /// PackageNameText_Loaded and removed in PackageNameText_Unloaded, and PackageChanged
        /// rebinds each one.
        /// </summary>
        private readonly List<TextBlock> _packageNameTextBlocks = new List<TextBlock>();
        /// <summary>
        /// Holds at most one report source view model at a time. UpdatePrintSource disposes and
        /// replaces it.
        /// </summary>
        private readonly Collection<DeploymentReportSourceViewModel> _printSource = new Collection<DeploymentReportSourceViewModel>();
        /// <summary>
        /// Serialises UpdatePrintSource's rebuild with reads of the collection through
        /// PrintSources.
        /// </summary>
        private readonly object _printSourceLock = new object();
        private readonly SelectedDeploymentsCollection _selectedDeployments = new SelectedDeploymentsCollection();

        public WatchCollectionView<DeploymentViewModel> Deployments {
            [System.Diagnostics.DebuggerStepThrough]
            get { return (WatchCollectionView<DeploymentViewModel>)GetValue(DeploymentsProperty); }
            [System.Diagnostics.DebuggerStepThrough]
            set { SetValue(DeploymentsProperty, value); }
        }
        [NotNull]
        public static readonly DependencyProperty DeploymentsProperty = DependencyProperty.Register("Deployments", typeof(WatchCollectionView<DeploymentViewModel>), typeof(DeploymentList), new FrameworkPropertyMetadata(null));

        public bool LinkToPackage {
            [UsedImplicitly]
            get { return GetValue(LinkToPackageProperty).Reflect().AsBool(); }
            set { SetValue(LinkToPackageProperty, value); }
        }
        [NotNull]
        public static readonly DependencyProperty LinkToPackageProperty = DependencyProperty.Register("LinkToPackage", typeof(bool), typeof(DeploymentList), new FrameworkPropertyMetadata(true));

        [NotNull]
        internal TableGridView List {
            get { return DeploymentsList.NotNull(); }
        }

        public PackageViewModel Package {
            [System.Diagnostics.DebuggerStepThrough]
            get { return (PackageViewModel)GetValue(PackageProperty); }
            [System.Diagnostics.DebuggerStepThrough]
            set { SetValue(PackageProperty, value); }
        }
        [NotNull]
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register("Package", typeof(PackageViewModel), typeof(DeploymentList), new FrameworkPropertyMetadata(null, PackageChanged));

        protected override BindingFlags BindingOptions {
            get { return BindingFlags.Escape; }
        }

        protected override IEnumerable<DependencyObject> PrintableChildren {
            // Printing covers both the deployment grid and the computer list.
            get { return new DependencyObject[] { List, ComputerList }; }
        }

        public DeploymentViewModel SelectedDeployment {
            // Reads the grid's focused row rather than the selection. The "as" cast gives null
            // when there is no focused row or it isn't a DeploymentViewModel.
            get { return DeploymentsGrid.GetFocusedRow() as DeploymentViewModel; }
            set { List.SelectOneRow(value); }
        }

        public SelectedDeploymentsCollection SelectedDeployments {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _selectedDeployments; }
        }

        public override Boolean CanPrint {
            // Printing is offered only while at least one deployment is selected.
            get { return SelectedDeployments.IsNotEmpty(); }
        }

        public override IEnumerable<IPrintSource> PrintSources {
            get {
                lock (_printSourceLock) {
                    return _printSource;
                }
            }
        }

        /// <summary>
        /// Abort is enabled when any selected deployment's model reports that it is running.
        /// </summary>
        private void AbortCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (!IsLoaded)
                return;

            try {
                e.CanExecute = IsLoaded && SelectedDeployments.Any(item => item != null && item.Model.IsRunning);
            }
            catch (Exception ex) {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Calls Abort on each selected deployment whose model is running. Any exception is shown
        /// to the user as a warning instead of being logged.
        /// </summary>
        private void AbortCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            Prompt.ShowWaitPointer();
            try {
                SelectedDeployments.Where(item => item != null && item.Model.IsRunning).ForEach(item => item.Model.Abort());
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        /// <summary>
        /// Runs after the app reloads. Saved ids are matched against AllLocalDeployments, so the
        /// rows found are the instances present now, and ids that no longer exist are skipped.
        /// </summary>
        private void App_Refreshed() {
            if (_lastFocusedRow != null) {
                var newDeployment = DeploymentViewModel.AllLocalDeployments.FirstOrDefault(item => item != null && item.Id == _lastFocusedRow);

                if (newDeployment != null)
                    List.Grid.CurrentItem = newDeployment;
            }

            // Runs after the focused row is restored, so the final selection holds only the saved
            // rows that were found again.
            List.Grid.UnselectAll();

            if (_lastSelectedRows != null) {
                foreach (var deploymentId in _lastSelectedRows) {
                    var id = deploymentId;
                    // The lambda runs at once inside FirstOrDefault, so each lookup uses this
                    // iteration's id.
                    var newSelectedDeployment = DeploymentViewModel.AllLocalDeployments.FirstOrDefault(item => item != null && item.Id == id);

                    if (newSelectedDeployment != null)
                        List.SelectRowObject(newSelectedDeployment);
                }
            }
        }

        private void App_Refreshing() {
            // Saves ids rather than view models, because App_Refreshed looks the rows up again in
            // AllLocalDeployments after the reload.
            _lastSelectedRows = SelectedDeployments.Select(item => item.NotNull().Id).ToList();
            // The focused id is null when the grid has no current item.
            _lastFocusedRow = List.Grid.CurrentItem != null ? ((DeploymentViewModel)List.Grid.CurrentItem).Id : null;
        }

        private DeploymentId _lastFocusedRow;
        private List<DeploymentId> _lastSelectedRows;

        /// <summary>
        /// Delete is enabled only for a non-empty selection in which every item reports CanDelete.
        /// Setting Handled stops the query from routing further.
        /// </summary>
        private void DeleteCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (!IsLoaded)
                return;

            try {
                var selectedDeployments = SelectedDeployments.ToList();

                e.CanExecute = IsLoaded
                    && selectedDeployments.IsNotEmpty()
                    && selectedDeployments.All(item => item.CanDelete);
                e.Handled = true;
            }
            catch (Exception ex) {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void DeleteCommand_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e) {
            // The prompt wording depends on the count: one selected row gives "Delete this
            // deployment?", and three give "Delete these deployments?".
            var promptMessage = Formatting.Plural("Delete this deployment?", "Delete these deployments?", SelectedDeployments.Count());

            if (Prompt.Ask(promptMessage, false)) {
                Prompt.ShowWaitPointer();
                var cannotDeleteRunning = 0;
                // The selection is copied to a list first, because each Delete changes the
                // collection the selection comes from.
                var selectedDeploymentsList = SelectedDeployments.ToList();

                // Temporarily remove the selection binding because we're going to remove the items from the collection being iterated,
                // but this is causing the selection to be removed in the listbox because the underlying collection is changing.
                List.Grid.SelectedObjects = null;
                try {
                    foreach (var deployment in selectedDeploymentsList) {
                        // Only finished deployments are deleted; the others are counted. For
                        // example, with five selected and two still running, three are deleted and
                        // the notice reads "2 running deployments couldn't be deleted".
                        if (deployment.IsFinished)
                            deployment.Delete();
                        else
                            cannotDeleteRunning++;
                    }
                }
                finally {
                    // Runs in finally, so the grid's selection binding is restored even if a
                    // Delete throws.
                    List.Grid.SelectedObjects = SelectedDeployments;
                }

                if (cannotDeleteRunning > 0)
                    Prompt.Notify(Formatting.Plural("1 running deployment couldn't be deleted", "{0} running deployments couldn't be deleted", cannotDeleteRunning));
            }

            // The command is marked handled whether or not the user confirmed.
            e.Handled = true;
        }

        /// <summary>
        /// Only the elapsed-time column gets a custom comparison. Other columns, and rows that
        /// aren't deployments, are left with Handled false and sort by the grid's default.
        /// </summary>
        private void DeploymentsList_CustomColumnSort(object sender, [NotNull] DevExpress.Xpf.Grid.CustomColumnSortEventArgs e) {
            var deployment1 = DeploymentsGrid.GetRowByListIndex(e.ListSourceRowIndex1) as DeploymentViewModel;
            var deployment2 = DeploymentsGrid.GetRowByListIndex(e.ListSourceRowIndex2) as DeploymentViewModel;

            if (deployment1 == null || deployment2 == null)
                return;

            if (ReferenceEquals(e.Column, ElapsedTimeColumn)) {
                // Compares elapsed times numerically. For example, 5 minutes against 2 minutes
                // gives 1, so the first row sorts after the second in ascending order, and equal
                // times give 0.
                e.Result = deployment1.ElapsedTime > deployment2.ElapsedTime ? 1 : deployment1.ElapsedTime < deployment2.ElapsedTime ? -1 : 0;
                e.Handled = true;
            }
        }

        private void FixupBindings() {
            // Connects the grid to the filter box element in code.
            DeploymentsGrid.FilterBox = FilterBox;
        }

        private void Me_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Opening the status window is enabled whenever the focused row is a deployment.
        /// </summary>
        private void OpenDeploymentStatus_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (!IsLoaded)
                return;

            try {
                e.CanExecute = SelectedDeployment != null;
            }
            catch (Exception ex) {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void OpenDeploymentStatus_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                Prompt.ShowWaitPointer();
                // Opens the status window for the focused row, not for the whole selection.
                DeploymentStatusWindow.Open(SelectedDeployment);
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private static void PackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var list = (DeploymentList)d;
            // Existing visibility bindings are cleared before new ones are created, so each block
            // keeps a single binding that compares against the new Package.
            list._packageNameTextBlocks.ForEach(item => BindingOperations.ClearBinding(item, VisibilityManager.IsVisibleProperty));
            list._packageNameTextBlocks.ForEach(list.PackageNameTextBind);
        }

        private void PackageNameText_Loaded(object sender, RoutedEventArgs e) {
            // Each block is bound and tracked when it loads, so blocks created later, such as rows
            // scrolled into view, follow the current Package as well.
            var block = (TextBlock)sender;
            PackageNameTextBind(block);
            _packageNameTextBlocks.Add(block);
        }

        private void PackageNameText_Unloaded(object sender, RoutedEventArgs e) {
            _packageNameTextBlocks.Remove((TextBlock)sender);
        }

        private void PackageNameTextBind(TextBlock block) {
            // AnyTrueBooleanConverter makes the block visible when either input converts to true.
            var multiBinding = new MultiBinding {
                Converter = StandardConverters.AnyTrueBooleanConverter
            };

            // The first input reads this control's Package through NullToBooleanConverter.
            multiBinding.Bindings.Add(new Binding("Package") { Converter = StandardConverters.NullToBooleanConverter, Source = this });
            // The second input has no Source, so it reads Package from the block's own
            // DataContext, the row. It is compared with the control's Package as captured now,
            // which is why PackageChanged has to rebuild this binding.
            multiBinding.Bindings.Add(new Binding("Package") { Converter = new EqualsConverter(Package) });
            block.SetBinding(VisibilityManager.IsVisibleProperty, multiBinding);
        }

        private void RedeployCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (!IsLoaded)
                return;

            try {
                // The parameter can carry a set of computers. Then every non-null package of those
                // computers' deployments must allow deploying, and at least one such package must
                // exist.
                var computers = e.Parameter as System.Collections.IEnumerable;

                if (computers != null) {
                    var packages = computers.OfType<DeploymentComputerViewModel>().Select(item => item.Deployment.Package).Where(item => item != null).ToList();
                    e.CanExecute = packages.IsNotEmpty() && packages.All(item => item.CanDeploy);
                }
                else if (e.Parameter == null) {
                    // Without a parameter, redeploy needs exactly one selected deployment with a
                    // package that allows deploying. Any other parameter type leaves the command
                    // disabled.
                    var selectedDeployments = SelectedDeployments.ToList();

                    if (selectedDeployments.Count == 1) {
                        var package = selectedDeployments.First().Package;
                        if (package != null) {
                            e.CanExecute = package.CanDeploy;
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void RedeployCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            try {
                try {
                    var deployment = SelectedDeployment;
                    if (deployment != null) {
                        // Proceeds only if the package can be opened again by its id.
                        var package = Packages.Package.Open(deployment.PackageId);

                        if (package != null) {
                            // Copies the focused deployment. The computer list is null unless the
                            // parameter is an enumerable of DeploymentComputerViewModel.
                            var newDeployment = new DeploymentViewModel(deployment, e.Parameter as IEnumerable<DeploymentComputerViewModel>);
                            DeploymentWindow.Open(newDeployment, true, false, SelectNewDeployment);
                        }
                    }
                }
                catch (Exception ex) {
                    Prompt.Warning(ex);
                }
            }
            catch (Exception ex) {
                Prompt.Warning(ex);
            }
        }

        private void RedeployToFailedCommand_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e) {
            e.CanExecute = false;
            if (!IsLoaded)
                return;

            try {
                // Enabled when the selection contains at least one failed deployment with a
                // package, and every such package allows deploying.
                var packages = SelectedDeployments.Where(item => item != null && item.IsFailed).Select(item => item.Package).Where(item => item != null).ToList();
                e.CanExecute = packages.IsNotEmpty() && packages.All(item => item.CanDeploy);
            }
            catch (Exception ex) {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void RedeployToFailedCommand_Executed(object sender, ExecutedRoutedEventArgs e) {
            // Failed selected deployments are grouped by package, and groups without a package are
            // dropped.
            var deploymentGroups = SelectedDeployments.Where(item => item.IsFailed).GroupBy(item => item.Package).Where(item => item.Key != null).ToList();

            foreach (var deploymentGroup in deploymentGroups) {
                var failedComputers = new List<string>();

                foreach (var deployment in deploymentGroup) {
                    // Collects the names of failed computers from every deployment in the group
                    // into one list.
                    failedComputers.AddRange(deployment.Model.OpenComputers().Where(item => item.IsFailed).Select(item => item.Name));
                }

                // With exactly one group, a window opens for review and reuses the first
                // deployment's credentials. With several groups, each new deployment is saved
                // directly with null credentials and no window opens. For example, two failed
                // deployments of package A and one of package B give two saved deployments.
                if (deploymentGroups.Count == 1) {
                    var firstDeployment = deploymentGroup.First();
                    DeploymentWindow.Open(new DeploymentViewModel(deploymentGroup.Key, failedComputers, firstDeployment.CredentialsId), true, false, SelectNewDeployment);
                }
                else {
                    var newDeployment = new DeploymentViewModel(deploymentGroup.Key, failedComputers, null);
                    newDeployment.Save();
                }
            }
        }

        private void SelectNewDeployment(DeploymentViewModel deployment) {
            // Used as the callback passed to DeploymentWindow.Open, so the deployment the window
            // produces becomes the selected row.
            SelectedDeployment = deployment;
        }

        private void SelectNewestDeployment() {
            if (DeploymentsGrid.ItemsSource != null)
                SelectedDeployment = ((System.Collections.IEnumerable)DeploymentsGrid.ItemsSource).OfType<DeploymentViewModel>().OrderBy(item => item.NotNull().Created).LastOrDefault();
        }

        public void ShowDeployment(DeploymentViewModel deployment) {
            // The grid is sorted again before selecting, so the new row sits in its sorted
            // position.
            List.ReapplySort();
            SelectedDeployment = deployment;
        }

        private void StartUpdatePrintSource() {
            // Stop followed by Start restarts the interval, which delays the rebuild.
            _delayedUpdatePrintSource.Stop();
            _delayedUpdatePrintSource.Start();
        }

        private void UpdatePrintSource() {
            lock (_printSourceLock) {
                // The old sources are disposed before being dropped, because this rebuild replaces
                // them.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
                // Builds the report and the print source from the selection as it stands when the
                // timer ticks.
                _printSource.Add(new DeploymentReportSourceViewModel(new DeploymentReportSource(this, new DeploymentsXtraReport(SelectedDeployments), SelectedDeployments.Select(item => item.Model))));
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // Subscribes only on the first load, so repeated Loaded events don't add duplicate
            // handlers. Re-sorting still happens on every load.
            if (!IsAlreadyLoaded) {
                AppViewModel.Current.Unloading.Subscribe(App_Refreshing);
                AppViewModel.Current.Loading.Subscribe(App_Refreshed);
            }

            List.ReapplySort();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
            // Detaches the refresh handlers, so an unloaded control no longer saves or restores
            // its selection.
            AppViewModel.Current.Unloading.Unsubscribe(App_Refreshing);
            AppViewModel.Current.Loading.Unsubscribe(App_Refreshed);
        }
    }
}
