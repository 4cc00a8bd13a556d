/*
 * Shows the steps of one deployment computer in a tree grid, keeping the selection on the newest
 * step until the user picks an earlier one. Open reuses a window already showing the same
 * computer, matched by model Id, or creates one with the computer as its data context. Loaded
 * subscribes to step changes and to the local deployment list, and Unloaded removes both
 * subscriptions. The _manualSelection flag is shared between StepsChanged, which moves the
 * selection to each new item, and the selection handler, which sets the flag. Nodes are kept fully
 * expanded, and the open command extracts a step's output file and shows it in notepad.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using QuabeNix.Commands;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.General;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;

namespace QuabeNix.QuaneVik.Deployments
{
    public partial class DeploymentComputerStepsWindow : AAWindow
    {
        /// <summary>
        /// Set once the user selects a step other than the last; while it is set, StepsChanged no
        /// longer moves the selection. Reset to false on each Loaded.
        /// </summary>
        bool _manualSelection;
        /// <summary>
        /// One shared instance, handed out through the static StatusTemplateSelector property so
        /// XAML can bind to it without creating its own.
        /// </summary>
        static readonly TemplateSelector _statusTemplateSelector = new TemplateSelector();
        sealed class TemplateSelector : DataTemplateSelector
        {
            /// <summary>
            /// Returns the "ErrorTemplate" resource only for rows whose step has a non-empty Error;
            /// non-step rows and steps without an error fall back to the base selection.
            /// </summary>
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                EditGridCellData data = item as EditGridCellData;
                FrameworkElement element = container as FrameworkElement;
                if (data != null && element != null)
                {
                    DeploymentComputerStepViewModel step = data.RowData.Row as DeploymentComputerStepViewModel;
                    if (step != null)
                    {
                        if (step.Error.IsNotEmpty)
                        {
                            // The lookup starts at the cell's element, so the resource can come
                            // from the grid, the window or the application resources.
                            return element.FindResource("ErrorTemplate") as DataTemplate;
                        }
                    }
                }
                return base.SelectTemplate(item, container);
            }
        }

        /// <summary>
        /// Private, so windows are created only through Open; the saved window size is applied
        /// right after the XAML loads.
        /// </summary>
        DeploymentComputerStepsWindow()
        {
            InitializeComponent();

            using (UISettings settings = this.Settings())
            {
                settings.ReadWindowSize(this);
            }
        }

        public static DataTemplateSelector StatusTemplateSelector
        {
            get { return _statusTemplateSelector; }
        }

        void DeploymentComputerStepsWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            Tree.Focus();

            // watch for step updates so can select last one if running
            DeploymentComputer.Steps.Changed.Subscribe(StepsChanged);
            // Cleared after subscribing, so a window that loads again follows the latest step once
            // more.
            _manualSelection = false;

            // watch for local deployments to be removed so can close this window
            DeploymentViewModel.AllLocalDeployments.Changed.Subscribe(LocalDeploymentsChanged);
        }

        /// <summary>
        /// Closes this window when the deployment that owns its computer is removed from the local
        /// deployment list, with the match made by Id.
        /// </summary>
        void LocalDeploymentsChanged(object sender, WatchCollectionChangeEventArgs<DeploymentViewModel> e)
        {
            if (e.HasOldItem)
            {
                if (this.DeploymentComputer.Deployment.Id == e.OldItem.Id)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Both handlers are removed so the collections stop calling into this window once it is
        /// unloaded.
        /// </summary>
        void DeploymentComputerStepsWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            DeploymentComputer.Steps.Changed.Unsubscribe(StepsChanged);
            DeploymentViewModel.AllLocalDeployments.Changed.Unsubscribe(LocalDeploymentsChanged);
        }

        /// <summary>
        /// The selection is set through Dispatcher.BeginInvoke, so it runs later on the window's UI
        /// thread rather than inside the change notification.
        /// </summary>
        void StepsChanged(object sender, WatchCollectionChangeEventArgs<DeploymentComputerStepViewModel> e)
        {
            if (!_manualSelection)
            {
                Dispatcher.BeginInvoke(
                    (Action)delegate
                    {
                        StepsTreeGrid.SelectedItem = e.NewItem;
                    });
            }
        }

        /// <summary>
        /// An existing window is looked up only when called on the UI thread; any other caller gets
        /// a new window. For a computer named PC01 and package path C:\Pkg\App, the title becomes
        /// "PC01: C:\Pkg\App".
        /// </summary>
        public static void Open(DeploymentComputerViewModel computer)
        {
            DeploymentComputerStepsWindow window = null;
            if (App.Current.Dispatcher.CheckAccess())
            {
                window = App.Current.Windows.OfType<DeploymentComputerStepsWindow>()
                    .FirstOrDefault(
                        item =>
                        item.DeploymentComputer != null && item.DeploymentComputer.Model.Id == computer.Model.Id);
            }

            if (window == null)
            {
                window = new DeploymentComputerStepsWindow
                    {
                        DataContext = computer,
                        Title = String.Concat(computer.Name, ": ", computer.Deployment.PackagePath)
                    };
            }

            // Show followed by Activate brings either a new or a reused window to the front.
            window.Show();
            window.Activate();
        }

        /// <summary>
        /// Null if the data context is not a computer view model; Open always sets one.
        /// </summary>
        private DeploymentComputerViewModel DeploymentComputer => DataContext as DeploymentComputerViewModel;

        /// <summary>
        /// Exceptions from the decompression, the notepad lookup or the process start are all shown
        /// as one warning.
        /// </summary>
        void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                Prompt.ShowWaitPointer();

                // decompress output file into path and open file with notepad
                DeploymentComputerStepViewModel step = e.Parameter as DeploymentComputerStepViewModel;
                if (step != null && step.OutputFile.IsNotEmpty())
                {
                    string fileName = step.Model.DecompressOutputFile();
                    // The system32 copy is tried first, then the copy in the Windows folder
                    // itself.
                    string program = Environment.ExpandEnvironmentVariables(@"%windir%\system32\notepad.exe");
                    if (!System.IO.File.Exists(program))
                    {
                        program = Environment.ExpandEnvironmentVariables(@"%windir%\notepad.exe");
                    }

                    if (!System.IO.File.Exists(program))
                    {
                        Prompt.Warning("Cannot locate notepad.exe to display log file");
                    }
                    else
                    {
                        // The file name is quoted so a path with spaces reaches notepad as one
                        // argument.
                        System.Diagnostics.Process.Start(program, "\"{0}\"".FormatWith(fileName));
                    }
                }
            }
            catch (Exception exception)
            {
                Prompt.Warning(exception);
            }
        }

        /// <summary>
        /// Every node change re-expands the whole tree, and with collapsing refused below, the
        /// steps always stay fully open.
        /// </summary>
        void Tree_OnNodeChanged(object sender, TreeListNodeChangedEventArgs e)
        {
            Tree.ExpandAllNodes();
        }

        void Tree_OnNodeCollapsing(object sender, TreeListNodeAllowEventArgs e)
        {
            e.Allow = false;
        }

        /// <summary>
        /// Choosing any step other than the last sets the flag, and selecting the last step again
        /// does not clear it, so automatic following stays off until the next Loaded.
        /// </summary>
        private void TreeGrid_OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            DeploymentComputerStepViewModel lastStep = DeploymentComputer.Steps.Last();
            if (e.NewItem != null && !lastStep.Equals(e.NewItem))
            {
                _manualSelection = true;
            }
        }
    }
}
