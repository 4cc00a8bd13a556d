/*
 * User control that shows the list of all schedules and acts as a report source provider for the
 * current selection. The selection is read from the inner List element. A single print source is
 * built lazily and cached, and it is disposed and cleared when the selection changes so that the
 * next print reflects the new selection. A lock guards the cache because both the property getter
 * and the change handler touch it.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.Output;
using QuabeNix.QuaneVik.Reports;
using QuabeNix.Reports;

namespace QuabeNix.QuaneVik.Schedules {
    public partial class AllSchedulesPageScheduleList : AAUserControl, IReportSourceProvider {
        [NotNullAttribute]
        public static readonly System.Windows.DependencyProperty SelectedSchedulesProperty = System.Windows.DependencyProperty.Register(
            "SelectedSchedules",
            typeof(SelectedSchedulesCollection),
            typeof(AllSchedulesPageScheduleList));

        /// <summary>
        /// The lock is shared by PrintSources and the selection-changed handler, which both modify
        /// _printSource.
        /// </summary>
        private readonly object _printSourceLock = new object();
        private readonly Collection<ScheduleReportSourceViewModel> _printSource = new Collection<ScheduleReportSourceViewModel>();

        public AllSchedulesPageScheduleList() {
            InitializeComponent();
            // Any selection change disposes the cached sources, so the next PrintSources call
            // builds one from the current selection.
            SelectedSchedules.Changed.Subscribe((sender, args) => {
                lock(_printSourceLock) {

                    _printSource.ForEach(item => item.Dispose());
                    _printSource.Clear();
                }
            });
        }

        public SelectedSchedulesCollection SelectedSchedules {
            // Reads from the List element, so it only works after InitializeComponent, which the
            // constructor calls before subscribing.
            get { return List.SelectedSchedules; }
        }


        #region IPrintSourceProviderBase Members


        bool IPrintSourceProviderBase.CanPrint {
            // True as soon as the selection has any entry.
            get { return SelectedSchedules.Select(item => item.Model).IsNotEmpty(); }
        }

        IEnumerable<IPrintSource> IPrintSourceProviderBase.PrintSources {
            get {
                lock(_printSourceLock) {
                    // Builds at most one source per selection and caches it until the selection
                    // changes.
                    if(_printSource.IsEmpty()) {
                        _printSource.Add(CreatePrintSource());
                    }
                    return _printSource;
                }

            }
        }

        #endregion


        private ScheduleReportSourceViewModel CreatePrintSource() {
            // The report and the source both capture the selection as it stands at this call.
            return new ScheduleReportSourceViewModel(new ScheduleReportSource(this, new SchedulesXtraReport(SelectedSchedules), SelectedSchedules.Select(item => item.Model)));
        }


        IEnumerable<IReportSourceProvider> IReportSourceProvider.ChildProviders {
            // Returns a new empty list on each call because this provider has no child providers.
            get { return new List<IReportSourceProvider>(); }
        }
    }
}
