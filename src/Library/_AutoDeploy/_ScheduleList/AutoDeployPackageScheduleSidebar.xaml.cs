/*
 * Sidebar control that exposes an auto-deploy package and one of its schedules as dependency
 * properties for its XAML to bind against. Neither property registers a change callback, so
 * setting them only drives ordinary WPF binding updates.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System.Windows;

    public partial class AutoDeployPackageScheduleSidebar
    {
        public AutoDeployPackageScheduleSidebar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered as "Package" with a null default; this name string must match the CLR wrapper
        /// below for XAML bindings to resolve.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(
            "Package", 
            typeof(AutoDeployPackageViewModel), 
            typeof(AutoDeployPackageScheduleSidebar),
            new FrameworkPropertyMetadata(null));

        public AutoDeployPackageViewModel Package
        {
            get { return (AutoDeployPackageViewModel)this.GetValue(PackageProperty); }
            set { this.SetValue(PackageProperty, value); }
        }

        /// <summary>
        /// Null by default; AutoDeployPackageSidebarSingleSelection forces the binding that feeds
        /// this property to refresh whenever its own package changes.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty AutoDeployScheduleProperty = DependencyProperty.Register(
            "AutoDeploySchedule",
            typeof(AutoDeploySchedulePackageViewModel),
            typeof(AutoDeployPackageScheduleSidebar),
            new FrameworkPropertyMetadata(null));

        public AutoDeploySchedulePackageViewModel AutoDeploySchedule
        {
            get { return (AutoDeploySchedulePackageViewModel)this.GetValue(AutoDeployScheduleProperty); }
            set { this.SetValue(AutoDeployScheduleProperty, value); }
        }
    }
}
