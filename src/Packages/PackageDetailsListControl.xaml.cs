using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.License;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Packages
{
    /// <summary>
    /// Displays a list of the sub-packages within a package (package details).
    /// </summary>
    public partial class PackageDetailsListControl : AAUserControl
    {
        /// <summary>
        /// If the list contains deployments that can only be deployed for Enterprise, indicate that
        /// the user should consider upgrading.
        /// </summary>
        public bool ShowEnterpriseWarning
        {
            [DebuggerStepThrough]
            get { return (bool)GetValue(ShowEnterpriseWarningProperty); }
            [DebuggerStepThrough]
            private set { SetValue(_showEnterpriseWarningProperty, value); }
        }

        /// <summary>Occurs when the value of the <see cref="ShowEnterpriseWarningProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler ShowEnterpriseWarningChanged;

        private static void OnShowEnterpriseWarningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PackageDetailsListControl)d).ShowEnterpriseWarningChanged?.Invoke(d, e);
        }


        /// <summary>
        /// The key stays private so only this class can set the value. The public
        /// DependencyProperty below allows binding but not writing.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _showEnterpriseWarningProperty =
            DependencyProperty.RegisterReadOnly
                ("ShowEnterpriseWarning",
                 typeof(bool),
                 typeof(PackageDetailsListControl),
                 new FrameworkPropertyMetadata(false, OnShowEnterpriseWarningChanged));

        public static DependencyProperty ShowEnterpriseWarningProperty => _showEnterpriseWarningProperty.DependencyProperty;
        public PackageDetailsListControl()
        {
            // Must run first because it creates the List element the Loaded handler uses.
            InitializeComponent();

            // The value is copied to the inner list once, on Loaded, so a value set in markup is
            // applied. OnShowBorderChanged only raises the event and does not copy again.
            this.Loaded += (sender, args) =>
            {
                List.ShowBorder = ShowBorder;
            };
        }

        private void SetCanDeploy()
        {
            // True only outside Enterprise mode, with a non-null Packages holding at least one
            // AutoDeploySchedulePackageDetailsViewModel. A null or empty collection yields false.
            // The license is read only when this runs, so a license change shows up only at the
            // next evaluation.
            ShowEnterpriseWarning =
                ProductLicense.Current.IsNotEnterpriseMode &&
                Packages != null &&
                Packages.Any(item => item is AutoDeploySchedulePackageDetailsViewModel);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the list will show a border when unselected.
        /// </summary>
        public bool ShowBorder
        {
            [DebuggerStepThrough]
            get { return (bool)GetValue(ShowBorderProperty); }
            [DebuggerStepThrough]
            set { SetValue(ShowBorderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the items should be sorted alphabetically.
        /// </summary>
        public bool IsSorted
        {
            [DebuggerStepThrough]
            get { return (bool)GetValue(IsSortedProperty); }
            [DebuggerStepThrough]
            set { SetValue(IsSortedProperty, value); }
        }

        /// <summary>
        /// Gets the collection of package details currently displayed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<PackageDetailsViewModel> DisplayPackages
        {
            [DebuggerStepThrough]
            get { return (System.Collections.Generic.IEnumerable<PackageDetailsViewModel>)GetValue(DisplayPackagesProperty); }
            [DebuggerStepThrough]
            private set { SetValue(_displayPackagesProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="DisplayPackages"/> value dependency property.
        /// </summary>
        [NotNull]
        private static readonly DependencyPropertyKey _displayPackagesProperty =
            DependencyProperty.RegisterReadOnly("DisplayPackages",
                                                typeof(System.Collections.Generic.IEnumerable<PackageDetailsViewModel>),
                                                typeof(PackageDetailsListControl),
                                                new FrameworkPropertyMetadata(null, OnDisplayPackagesChanged));

        public static DependencyProperty DisplayPackagesProperty => _displayPackagesProperty.DependencyProperty;


        /// <summary>
        /// Gets or sets the collection of packages whose details will be displayed.
        /// </summary>
        public INotifyCollectionView<PackageDetailsViewModel> Packages
        {
            [DebuggerStepThrough]
            get
            {
                return (INotifyCollectionView<PackageDetailsViewModel>)
                    GetValue(PackagesProperty);
            }
            [DebuggerStepThrough]
            set
            {
                SetValue(PackagesProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Packages"/> value dependency property.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackagesProperty =
            DependencyProperty.Register
                ("Packages",
                 typeof(INotifyCollectionView<PackageDetailsViewModel>),
                 typeof(PackageDetailsListControl),
                 new FrameworkPropertyMetadata(null, PackagesChanged));

        /// <summary>Occurs when the value of the <see cref="DisplayPackagesProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler DisplayPackagesChanged;

        /// <summary>Gets the selected packages.</summary>
        [NotNull]
        public System.Collections.Generic.IEnumerable<PackageDetailsViewModel> GetSelectedPackages()
        {
            // Evaluated lazily, so it reflects the selection at enumeration time. It throws
            // InvalidCastException if any selected item is not a PackageDetailsViewModel.
            return List.SelectedItems.Cast<PackageDetailsViewModel>();
        }

        /// <summary>Occurs when the value of the <see cref="IsSortedProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler IsSortedChanged;

        private static void OnDisplayPackagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PackageDetailsListControl)d).DisplayPackagesChanged?.Invoke(d, e);
        }

        /// <summary>
        /// The display list is rebuilt before IsSortedChanged is raised, so handlers already see
        /// the re-sorted or unsorted DisplayPackages.
        /// </summary>
        private static void OnIsSortedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PackageDetailsListControl)d).ResetDisplayPackages();
            ((PackageDetailsListControl)d).IsSortedChanged?.Invoke(d, e);
        }

        private static void OnShowBorderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PackageDetailsListControl)d).ShowBorderChanged?.Invoke(d, e);
        }

        /// <summary>
        /// Assigning a new Packages collection rebuilds the display list and re-evaluates the
        /// Enterprise warning.
        /// </summary>
        private static void PackagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PackageDetailsListControl)d).ResetDisplayPackages();
        }

        private void ResetDisplayPackages()
        {
            if (IsSorted)
            {
                // When sorting, a new list is built on every reset and bound to Packages, ordered
                // by PackageDetailsViewModel.PathComparison. Because the instance is new,
                // DisplayPackagesChanged fires even when the source is unchanged.
                var sortedElements = new ViewModelSortedList<PackageDetailsViewModel>(PackageDetailsViewModel.PathComparison);
                sortedElements.BindTo(Packages);
                DisplayPackages = sortedElements;
            }
            else
            {
                // When unsorted, DisplayPackages is the very same instance as Packages, so it
                // follows that collection's own order.
                DisplayPackages = Packages;
            }

            // Subscribe to element changes so the enterprise warning is re-evaluated
            if (Packages != null)
            {
                Packages.Changed.Subscribe((sender, args) => { SetCanDeploy(); });
            }
            // Runs after DisplayPackages is assigned and also when Packages is null, so the
            // warning goes back to false once the source is cleared.
            SetCanDeploy();
        }

        /// <summary>Occurs when the value of the <see cref="ShowBorderProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler ShowBorderChanged;

        /// <summary>
        /// Defaults to false, so DisplayPackages is Packages itself until sorting is turned on.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty IsSortedProperty =
            DependencyProperty.Register
                ("IsSorted",
                 typeof(bool),
                 typeof(PackageDetailsListControl),
                 new FrameworkPropertyMetadata(false, OnIsSortedChanged));

        /// <summary>
        /// Identifies the <see cref="ShowBorder"/> value dependency property.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty ShowBorderProperty =
            DependencyProperty.Register
                ("ShowBorder",
                 typeof(bool),
                 typeof(PackageDetailsListControl),
                 new FrameworkPropertyMetadata(true, OnShowBorderChanged));
    }
}
