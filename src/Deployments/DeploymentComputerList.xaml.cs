/*
 * Shows the computers of one deployment in a grid and handles routed commands on them. When the
 * DataContext becomes a DeploymentViewModel, a new Computers collection is built from it, and the
 * read-only property's change callback raises ComputersChanged. Most command handlers act on
 * SelectedComputers; Open uses the grid's current item. The CanExecute handlers start at false,
 * stay false until the control is loaded, and log any exception and fall back to false. The
 * Executed handlers turn exceptions into warning prompts. A custom sort orders the run time column
 * with empty values first.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using QuabeNix.Authentication;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using QuabeNix.QuaneVik.Commands;
using QuabeNix.Diagnostics;
using QuabeNix.Issues;
using QuabeNix.Remote.Agent;

namespace QuabeNix.QuaneVik.Deployments
{
    /// <summary>
    /// Interaction logic for DeploymentComputerList.xaml
    /// </summary>
    internal sealed partial class DeploymentComputerList
    {
        /// <summary>
        /// The key is private, so only this class can set Computers; outside code reads it through
        /// ComputersProperty. The default value is null, and every change runs OnComputersChanged.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _computersProperty = DependencyProperty.RegisterReadOnly(
               "Computers",
               typeof (DeploymentComputerViewModelCollection),
               typeof (DeploymentComputerList),
               new FrameworkPropertyMetadata(default(DeploymentComputerViewModelCollection), OnComputersChanged));

        /// <summary>
        /// Created once and never replaced, so SelectedComputers returns the same instance for the
        /// control's whole lifetime.
        /// </summary>
        private readonly SelectedDeploymentComputersCollection _selectedComputers = new SelectedDeploymentComputersCollection();

        static DeploymentComputerList()
        {
            // A static constructor runs once per type, before the first instance, so this name is
            // added only once however many lists are created.
            DiagnosePanel.DisplayOnlyErrorTypes.Add(typeof(AbortedException).FullName);
        }

        public DeploymentComputerList()
        {
            // Make sure any existing settings get used
            using (UISettings settings = this.Settings())
            {
                // Runs before InitializeComponent; the using block disposes the settings object
                // straight after the upgrade call.
                settings.UpgradeFrom("AllDeploymentComputersList");
            }

            InitializeComponent();
        }

        protected override BindingFlags BindingOptions
        {
            get { return BindingFlags.SelectedItems; }
        }

        public DeploymentComputerViewModelCollection Computers
        {
            [DebuggerStepThrough]
            get { return (DeploymentComputerViewModelCollection)GetValue(ComputersProperty); }
            [DebuggerStepThrough]
            private set { SetValue(_computersProperty, value); }
        }

        public static DependencyProperty ComputersProperty
        {
            get { return _computersProperty.DependencyProperty; }
        }

        public SelectedDeploymentComputersCollection SelectedComputers
        {
            [DebuggerStepThrough]
            get { return _selectedComputers; }
        }

        protected override IEnumerable<DependencyObject> PrintableChildren
        {
            // Only the List element is offered for printing.
            get { return new [] { List }; }
        }

        private void AbortCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            // Until the control is loaded, the command stays disabled and the grid is not touched.
            if (!IsLoaded)
                return;

            try
            {
                // Both conditions must hold: at least one selected row, and at least one selected
                // computer not yet finished. For example, two selected rows that are both finished
                // give false. Setting Handled stops the query from routing further.
                e.CanExecute = List.Grid.SelectedItems.Count > 0 &&
                               SelectedComputers.Any(item => !item.IsFinished);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void AbortCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Calls Abort on each selected computer; any exception ends in a warning prompt
                // rather than propagating.
                SelectedComputers.ForEach(item => item.Abort());
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        public event DependencyPropertyChangedEventHandler ComputersChanged;

        /// <summary>
        /// Only the run time column is handled here. For other columns, or rows that are not
        /// DeploymentComputerViewModel, Handled stays false and the grid uses its default sort.
        /// </summary>
        private void GridControl_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            DeploymentComputerViewModel left = List.Grid.GetRowByListIndex(e.ListSourceRowIndex1) as DeploymentComputerViewModel;
            DeploymentComputerViewModel right = List.Grid.GetRowByListIndex(e.ListSourceRowIndex2) as DeploymentComputerViewModel;

            if (left == null || right == null) 
                return;

            if (e.Column == RunTimeColumn)
            {
                // Null sorts before any value: a null left value against a right value of 5
                // minutes gives -1. Two nulls give 0. Otherwise the values are compared with > and
                // <.
                if (left.RunTime == null && right.RunTime != null)
                    e.Result = -1;
                else if (left.RunTime != null && right.RunTime == null)
                    e.Result = 1;
                else if (left.RunTime == null && right.RunTime == null)
                    e.Result = 0;
                else
                    e.Result = left.RunTime > right.RunTime ? 1 : left.RunTime < right.RunTime ? -1 : 0;
                e.Handled = true;
            }
        }

        private static void OnComputersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DeploymentComputerList control = (DeploymentComputerList)d;
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot cause a null reference.
            DependencyPropertyChangedEventHandler handler = control.ComputersChanged;
            if (handler != null)
                handler(d, e);
        }

        private void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
                return;

            try
            {
                // Enabled whenever the grid has a current item, even one that is not a
                // DeploymentComputerViewModel; in that case Executed opens nothing.
                e.CanExecute = List.Grid.CurrentItem != null;
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                DeploymentComputerViewModel item = List.Grid.CurrentItem as DeploymentComputerViewModel;
                if (item != null)
                    DeploymentComputerStepsWindow.Open(item);
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void RedeployCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (!IsLoaded)
                return;

            try
            {
                // Delegates to the shared Redeploy command, passing the selection as the
                // parameter. The parent is the target if it is an IInputElement, otherwise null.
                e.CanExecute = ConsoleCommands.Redeploy.CanExecute(SelectedComputers, Parent as IInputElement);
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }

        private void RedeployCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                ConsoleCommands.Redeploy.Execute(SelectedComputers, Parent as IInputElement);
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void RemoteRepairOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                List<DeploymentComputerViewModel> selected = SelectedComputers.ToList();

                // Acts only when exactly one computer is selected; with zero or several, nothing
                // opens and the event stays unhandled.
                if (selected.Count == 1)
                {
                    DeploymentComputerViewModel targetComputer = selected.First();
                    // Uses the deployment's own credentials, falling back to the default current
                    // credentials when those are null.
                    CredentialsViewModel credential = targetComputer.Deployment.Credentials ?? CredentialsViewModel.Default.Current;
                    RemoteRepair.Open(targetComputer.Name, credential.UserName, credential.Password);

                    e.Handled = true;
                }
            }
            catch(Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void This_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Cleared first, so a DataContext that is not a DeploymentViewModel leaves Computers
            // null. Each valid change builds a new collection, and each assignment raises
            // ComputersChanged.
            Computers = null;

            DeploymentViewModel vm = e.NewValue as DeploymentViewModel;
            if (vm != null)
                Computers = new DeploymentComputerViewModelCollection(vm);
        }

        private void Delete_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Delete is always disabled for this list. Marking the event handled keeps the query
            // from reaching handlers further up the tree.
            e.Handled = true;
            e.CanExecute = false;
        }
    }
}
