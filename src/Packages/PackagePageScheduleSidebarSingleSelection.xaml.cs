using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik.Packages
{
    /// <summary>
    /// Interaction logic for PackagePageScheduleSidebarSingleSelection.xaml
    /// </summary>
    public partial class PackagePageScheduleSidebarSingleSelection : AAUserControl
    {
        public PackagePageScheduleSidebarSingleSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the package currently being viewed.
        /// </summary>
        public PackageViewModel Package
        {
            // The debugger steps over these accessors.
            [DebuggerStepThrough]
            get { return (PackageViewModel)GetValue(PackageProperty); }
            [DebuggerStepThrough]
            set { SetValue(PackageProperty, value); }
        }

        /// <summary>Occurs when the value of the <see cref="PackageProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler PackageChanged;

        /// <summary>
        /// Change callback registered in PackageProperty's metadata. It relays every change to
        /// PackageChanged with this control as sender.
        /// </summary>
        private static void OnPackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PackagePageScheduleSidebarSingleSelection)d).PackageChanged?.Invoke(d, e);
        }


        /// <summary>
        /// Identifies the <see cref="Package"/> value dependency property.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageProperty =
            DependencyProperty.Register
                ("Package",
                 typeof(PackageViewModel),
                 typeof(PackagePageScheduleSidebarSingleSelection),
                 new FrameworkPropertyMetadata(null, OnPackageChanged));
    }
}
