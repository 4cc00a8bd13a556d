/*
 * Sidebar section with an untyped Package dependency property. Whenever the property's effective
 * value changes, the static callback re-raises the change as the PackageChanged event, so
 * consumers can react without handling property metadata themselves.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using QuabeNix.Controls;

namespace QuabeNix.QuaneVik.Schedules {
    /// <summary>
    /// Interaction logic for ScheduleListSidebarDetailsSection.xaml
    /// </summary>
    public partial class ScheduleListSidebarDetailsSection : AAUserControl {
        /// <summary>
        /// The default is null, and OnPackageChanged runs on every effective value change,
        /// including changes from bindings.
        /// </summary>
        [NotNullAttribute]
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(
            "Package",
            typeof(object),
            typeof(ScheduleListSidebarDetailsSection),
            new FrameworkPropertyMetadata(null, OnPackageChanged));

        public ScheduleListSidebarDetailsSection() {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings and XAML set the property through SetValue directly, so logic placed here would
        /// be bypassed.
        /// </summary>
        public object Package {
            [DebuggerStepThrough]
            get { return GetValue(PackageProperty); }
            [DebuggerStepThrough]
            set { SetValue(PackageProperty, value); }
        }

        private static void OnPackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // The handler is copied to a local first so an unsubscribe between the null check and
            // the call cannot null it.
            DependencyPropertyChangedEventHandler handler = ((ScheduleListSidebarDetailsSection)d).PackageChanged;
            if(handler != null) {
                // The sender is the control itself, and the args carry the old and new Package
                // values.
                handler(d, e);
            }
        }

        public event DependencyPropertyChangedEventHandler PackageChanged;
    }
}
