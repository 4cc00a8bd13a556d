/*
 * Mirrors the auto-deploy packages of the page's AutoDeployPackageSystemItemViewModel data context
 * into a local collection of library package view models. On each data-context change it refills
 * that collection, then follows the view model's add and remove events. The page prints nothing
 * itself and hands reporting to its List control. A static handler, registered by view-model
 * initialization, navigates to the system item's node and selects the approvals tab, waiting for
 * Loaded if the page is not ready. An Open command goes to the page of the one selected package.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Library
{
    [UsedImplicitly]
    [PageControlAttribute(typeof(AutoDeployPackageSystemItemViewModel))]
    public partial class AutoDeployPackagesPage : AAUserControl, IReportSourceProvider
    {
        /// <summary>
        /// Holds the Model of each auto-deploy package of the current data context; it is refilled
        /// on data-context change and kept in step by AllAutoDeployPackagesChanged.
        /// </summary>
        private readonly ViewModelCollection<LibraryPackageViewModel> _packages = new ViewModelCollection<LibraryPackageViewModel>();

        public AutoDeployPackagesPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when the main window shows any other kind of page, because the cast uses 'as'.
        /// </summary>
        public static AutoDeployPackagesPage CurrentMainWindowPage
        {
            get
            {
                return App.MainWindow.CurrentPage as AutoDeployPackagesPage;
            }
        }

        public WatchCollectionView<LibraryPackageViewModel> Packages
        {
            get
            {
                return _packages.View;
            }
        }

        public SelectedLibraryPackagesCollection SelectedPackages
        {
            get
            {
                return List.SelectedPackages;
            }
        }

        public AutoDeployPackageSystemItemViewModel ViewModel
        {
            get
            {
                return DataContext as AutoDeployPackageSystemItemViewModel;
            }
        }

        /// <summary>
        /// The page itself never prints; ChildProviders passes report requests down to List.
        /// </summary>
        bool IPrintSourceProviderBase.CanPrint
        {
            get
            {
                return false;
            }
        }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get
            {
                return PrintableControl.EmptyPrintSources;
            }
        }

        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders
        {
            get
            {
                return new[] { List };
            }
        }

        /// <summary>
        /// An event may carry an old item, a new item, or both; removal runs before addition, so a
        /// replacement swaps the old item's Model for the new one's.
        /// </summary>
        private void AllAutoDeployPackagesChanged(object sender, WatchCollectionChangeEventArgs<AutoDeployPackageViewModel> e)
        {
            if (e.HasOldItem)
            {
                _packages.Remove(e.OldItem.Model);
            }

            if (e.HasNewItem)
            {
                _packages.Add(e.NewItem.Model);
            }
        }

        /// <summary>
        /// Detaches from the previous view model first, so its later events no longer touch
        /// _packages. It then takes a snapshot of the new model's packages before subscribing to
        /// its Changed event.
        /// </summary>
        private void AutoDeployPackagesPage_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var model = e.OldValue as AutoDeployPackageSystemItemViewModel;
            if (model != null)
            {
                model.AllAutoDeployPackages.Changed.Published -= AllAutoDeployPackagesChanged;
            }

            // Runs even when the new value is null, which leaves the page empty.
            _packages.Clear();

            model = e.NewValue as AutoDeployPackageSystemItemViewModel;
            if (model != null)
            {
                _packages.AddItems(model.AllAutoDeployPackages.Select(item => item.Model));
                model.AllAutoDeployPackages.Changed.Published += AllAutoDeployPackagesChanged;
            }
        }

        private void AutoDeployPackagesPage_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Clearing DataContext releases the view model and raises DataContextChanged with it
            // as OldValue.
            DataContext = null;
        }

        [ViewModelEventInitializer]
        private static void ViewModelEventInitializer()
        {
            // Subscribes a static handler, so navigation requests are heard whatever page is
            // currently shown.
            AutoDeployApprovalsViewModel.Current.Commands.OnGotoApprovalsPage.Published += OnGotoApprovalsPage_Published;
        }

        private static void OnGotoApprovalsPage_Published()
        {
            // After navigating, the current page is read again; if it is not an
            // AutoDeployPackagesPage, nothing more happens.
            App.MainWindow.GotoNode(AutoDeployPackageSystemItemViewModel.Current.Node);
            if (CurrentMainWindowPage != null)
            {
                if (CurrentMainWindowPage.IsLoaded)
                {
                    CurrentMainWindowPage.Tabs.SelectedItem = CurrentMainWindowPage.ApprovalsTab;
                }
                else
                {
                    // Tabs can't be switched before the page loads, so selection is deferred to a
                    // one-shot Loaded handler.
                    CurrentMainWindowPage.Loaded += CurrentMainWindowPage.OnGotoApprovalsPage_Published;
                }
            }
        }

        private void OnGotoApprovalsPage_Published(object sender, RoutedEventArgs e)
        {
            // Detaches itself first, so later loads of the same page don't force the approvals tab
            // again.
            Loaded -= OnGotoApprovalsPage_Published;
            Tabs.SelectedItem = ApprovalsTab;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Errors would prevent goto from occuring")]
        private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Any failure is shown as a warning rather than thrown; if no package view model's
            // Model matches the first selection, nothing happens.
            try
            {
                Prompt.ShowWaitPointer();
                var item = ViewModel.AllAutoDeployPackages.FirstOrDefault(package => package.Model == List.SelectedPackages.First);
                if (item != null)
                {
                    item.Commands.GotoPage.Execute();
                }
            }
            catch (Exception ex)
            {
                Prompt.Warning(ex);
            }
        }

        private void Open_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts false, so an unloaded page or a failure while reading the selection leaves
            // Open disabled; it is enabled only when exactly one package is selected.
            e.CanExecute = false;
            if (!IsLoaded)
            {
                return;
            }

            try
            {
                e.CanExecute = List.SelectedPackages.Count == 1;
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                e.CanExecute = false;
            }
        }
    }
}
