using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using QuabeNix.Diagnostics;
using QuabeNix.DevEx;
using QuabeNix.General;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// Interaction logic for AutoDeployApprovalsControl.xaml
    /// </summary>
    public partial class AutoDeployApprovalsControl
    {
        private readonly TableGridSelectedObjects<AutoDeploySchedulePackageViewModel> _selectedSchedules = new TableGridSelectedObjects<AutoDeploySchedulePackageViewModel>();

        public AutoDeployApprovalsControl()
        {
            InitializeComponent();
        }

        public TableGridSelectedObjects<AutoDeploySchedulePackageViewModel> SelectedSchedules
        {
            get { return _selectedSchedules; }
        }

        /// <summary>
        /// Clears the selection whenever the grid gets a new items source, so the selection does
        /// not carry over to the new rows.
        /// </summary>
        private void DataControlBase_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            List.Grid.UnselectAll();
        }

        protected override BindingFlags BindingOptions
        {
            // None turns off every binding option for this control.
            get { return BindingFlags.None; }
        }

        protected override IEnumerable<DependencyObject> PrintableChildren
        {
            // Printing covers only the List control.
            get { return new[] { List }; }
        }
    }
}
