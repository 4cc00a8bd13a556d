/*
 * List control for updated library packages. It exposes the packages to show and a FilterBox as
 * bindable properties, and owns a selection collection. Replacing the grid's items source clears
 * the grid selection, so rows chosen in an earlier package set do not stay selected. It also
 * supplies the binding option and the printable children its base class asks for.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System.Collections.Generic;
    using System.Windows;
    using QuabeNix.General;
    using DevExpress.Xpf.Grid;

    public partial class LibraryPackageUpdatedList
    {
        /// <summary>
        /// Created once per control and exposed only through a getter, so bindings to
        /// SelectedPackages always see this same collection instance.
        /// </summary>
        readonly SelectedLibraryPackagesCollection _selectedPackages = new SelectedLibraryPackagesCollection();

        public LibraryPackageUpdatedList()
        {
            InitializeComponent();
        }

        public SelectedLibraryPackagesCollection SelectedPackages
        {
            get { return _selectedPackages; }
        }

        #region DependencyProperty FilterBox

        [NotNull]
        public static readonly DependencyProperty FilterBoxProperty = DependencyProperty.Register(
            "FilterBox", typeof(FilterBox), typeof(LibraryPackageUpdatedList), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Null by default; the control sets no filter on its own.
        /// </summary>
        public FilterBox FilterBox
        {
            get { return (FilterBox)GetValue(FilterBoxProperty); }
            set { SetValue(FilterBoxProperty, value); }
        }

        #endregion DependencyProperty FilterBox

        #region DependencyProperty Packages

        [NotNull]
        public static readonly DependencyProperty PackagesProperty = DependencyProperty.Register(
            "Packages", typeof(IEnumerable<LibraryPackageViewModel>), typeof(LibraryPackageUpdatedList),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Typed as a plain sequence, so any enumerable of library packages can be bound; no change
        /// callback is registered.
        /// </summary>
        public IEnumerable<LibraryPackageViewModel> Packages
        {
            get { return (IEnumerable<LibraryPackageViewModel>)GetValue(PackagesProperty); }
            set { SetValue(PackagesProperty, value); }
        }

        #endregion DependencyProperty Packages

        void DataControlBase_OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Runs on every items-source swap, so a new package set starts with nothing selected.
            List.Grid.UnselectAll();
        }

        protected override BindingFlags BindingOptions
        {
            // The base class reads this to choose its binding behaviour; this list asks for
            // ImmediateSource.
            get { return BindingFlags.ImmediateSource; }
        }

        protected override IEnumerable<DependencyObject> PrintableChildren
        {
            // Printing includes only the List element; other children of this control are left
            // out.
            get { return new[] { List }; }
        }
    }
}
