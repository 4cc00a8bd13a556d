/*
 * A WPF sidebar control that holds a Package view model in a dependency property. When that value
 * changes, whether set directly or through a binding, the static change callback casts the sender
 * back to the sidebar. It then raises the sidebar's PackageChanged event with the original change
 * arguments.
 */
#region

using System.Windows;


#endregion

namespace QuabeNix.QuaneVik.Packages {
    public partial class PackagePageScheduleSidebar {
        #region //-- Dependency Property --//
        
        /// <summary>
        /// The registered name "Package" must match the wrapper property so that XAML bindings
        /// resolve; the metadata attaches OnPackageChanged as the change callback.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageProperty =
            DependencyProperty.Register("Package", typeof (PackageViewModel), typeof (PackagePageScheduleSidebar),
                                        new FrameworkPropertyMetadata {
                                                                            PropertyChangedCallback = OnPackageChanged
                                                                      }
                );

        /// <summary>
        /// Gets or sets the package whose schedules are shown.
        /// </summary>
        /// <value>
        /// The <see cref="PackageViewModel"/> of the package.
        /// </value>
        public PackageViewModel Package {
            get {
                return (PackageViewModel) GetValue(PackageProperty);
            }
            set {
                // Bindings set the value without calling this wrapper, so change handling lives in
                // the callback, not here.
                SetValue(PackageProperty, value);
            }
        }

        #endregion

        #region //-- Construction (Public and Unspecified) --//
        public PackagePageScheduleSidebar() {
            // Loads the XAML half of this partial class.
            this.InitializeComponent();
        }
        #endregion

        #region //-- Public Events --//
        private static void OnPackageChanged(
            [NotNull] DependencyObject d,
            DependencyPropertyChangedEventArgs e ) {
            var sidebar = ( PackagePageScheduleSidebar ) d;
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // handler list.
            var handler = sidebar.PackageChanged;
            if ( handler != null ) {
                handler( d, e );
            }
        }
        
        /// <summary>
        /// Occurs when the value for the <see cref="PackageProperty"/> dependency property has been changed.
        /// </summary>
        public event DependencyPropertyChangedEventHandler PackageChanged;
        #endregion
    }
}
