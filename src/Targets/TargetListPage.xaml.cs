/*
 * Page for a target list view model that provides printable report sources. It builds one report
 * source from the current view model only when one is asked for, and keeps it in a cache guarded
 * by a lock. Replacing the DataContext, or any property change on the view model, disposes the
 * cached source and empties the cache, so the next request rebuilds it from current data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Reports;

namespace QuabeNix.QuaneVik.Targets
{
    [PageControl(typeof(TargetListViewModel))]
    sealed partial class TargetListPage : IReportSourceProvider
    {
        /// <summary>
        /// Holds at most one source, because an item is added only while the cache is empty, under
        /// the lock.
        /// </summary>
        readonly System.Collections.ObjectModel.Collection<TargetListReportSourceViewModel> _printSource = new System.Collections.ObjectModel.Collection<TargetListReportSourceViewModel>();
        readonly object _printSourceLock = new object();

        public TargetListPage()
        {
            // Hooked up before InitializeComponent so that a DataContext set while the page loads
            // also reaches the handler.
            DataContextChanged += OnDataContextChanged;
            InitializeComponent();
        }

        TargetListViewModel TargetList { get { return DataContext as TargetListViewModel; } }

        #region IPrintSourceProviderBase Members

        /// <summary>
        /// Printing is offered only when the DataContext is a TargetListViewModel.
        /// </summary>
        bool IPrintSourceProviderBase.CanPrint { get { return TargetList != null; } }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources
        {
            get
            {
                lock (_printSourceLock)
                {
                    // Builds the source on the first request. Later calls get the cached instance
                    // until it is invalidated.
                    if (_printSource.IsEmpty())
                        _printSource.Add(CreatePrintSource());

                    return _printSource;
                }
            }
        }

        #endregion

        #region IReportSourceProvider Members

        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders { get { return new List<IReportSourceProvider>(); } }

        #endregion

        /// <summary>
        /// Reads TargetList with no null check, so it must only run while CanPrint is true.
        /// </summary>
        TargetListReportSourceViewModel CreatePrintSource() { return new TargetListReportSourceViewModel(new TargetListReportSource(this, new TargetListXtraReport(TargetList), TargetList.Model)); }

        void InvalidatePrintSource()
        {
            lock (_printSourceLock)
            {
                // Disposes each source before clearing, so dropped report sources release their
                // resources.
                _printSource.ForEach(ps => ps.Dispose());
                _printSource.Clear();
            }
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InvalidatePrintSource();

            // Subscribes to the new view model and unsubscribes from the old one, so a replaced
            // view model no longer invalidates this page.
            if (TargetList != null)
                TargetList.PropertyChanged.Subscribe(ThisTargetListPropertyChanged);
            var oldValue = e.OldValue as TargetListViewModel;
            if (oldValue != null)
                oldValue.PropertyChanged.Unsubscribe(ThisTargetListPropertyChanged);
        }

        /// <summary>
        /// Any property change makes the cached report stale.
        /// </summary>
        void ThisTargetListPropertyChanged(object sender, PropertyChangedEventArgs e) { InvalidatePrintSource(); }
    }
}
