/*
 * Editor for a list of target filters, with IsInclusionControl marking whether it handles include
 * or exclude filters. NewFilter is the entry being edited, and selecting exactly one filter in
 * FiltersBox copies that filter's text into it. While loaded, the control listens to
 * TargetFilterViewModel.RefreshFilters; on each notification it selects the refreshed filter if it
 * is of this list's kind, or clears the selection on null, then empties the new-filter text and
 * focuses its box.
 */
using System;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.Diagnostics;
using QuabeNix;
using QuabeNix.QuaneVik;
using DevExpress.Xpf.Core.Native;

namespace QuabeNix.QuaneVik.Preferences
{
    internal sealed partial class TargetFilterControl
    {
        public TargetFilterControl()
        {
            // Runs on Loaded, after markup values of IsInclusionControl have been applied, so the
            // new filter gets the kind set in XAML instead of the default.
            Loaded += (sender, args) => NewFilter.IsInclude = IsInclusionControl;
            InitializeComponent();
            // Subscribed on Loaded and removed on Unloaded, so an unloaded control no longer
            // reacts to refreshes.
            Loaded += (sender, args) => TargetFilterViewModel.RefreshFilters.Subscribe(RefreshFilterList);
            Unloaded += (sender, args) => TargetFilterViewModel.RefreshFilters.Unsubscribe(RefreshFilterList);
        }

        /// <summary>
        /// Defaults to false, that is an exclusion list.
        /// </summary>
        [NotNull] public static readonly DependencyProperty IsInclusionControlProperty = DependencyProperty.Register("IsInclusionControl", typeof (bool), typeof (TargetFilterControl), new FrameworkPropertyMetadata(false));
        private readonly TargetFilterViewModel _newFilter = new TargetFilterViewModel();
        [NotNull] private readonly FiltersCollection _selectedFilters = new FiltersCollection();

        public bool IsInclusionControl
        {
            get { return (bool)GetValue(IsInclusionControlProperty); }
            set { SetValue(IsInclusionControlProperty, value); }
        }

        public TargetFilterViewModel NewFilter
        {
            get { return _newFilter; }
        }

        public FiltersCollection SelectedFilters
        {
            get { return _selectedFilters; }
        }

        private void FiltersBox_SelectionChanged(object sender, EventArgs e)
        {
            // With several items or none selected, NewFilter keeps its current text.
            if (FiltersBox.SelectedItems.Count == 1) NewFilter.Filter = ((TargetFilterViewModel)FiltersBox.SelectedItem).Filter;
        }

        private void RefreshFilterList(TargetFilterViewModel filter)
        {
            // A filter of the other kind leaves this list's selection unchanged.
            if (filter == null || filter.IsInclude == IsInclusionControl) FiltersBox.SelectedItem = filter;
            NewFilter.Filter = string.Empty;
            NewFilterBox.Focus();
        }
    }

    /// <summary>
    /// Typed collection of selected filters; it adds no members of its own.
    /// </summary>
    public class FiltersCollection : AAListBoxSelectedObjects<TargetFilterViewModel>
    {}
}
