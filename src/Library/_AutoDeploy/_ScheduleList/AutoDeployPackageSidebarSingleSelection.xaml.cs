/*
 * Sidebar for a single selected package. When Package changes, the new package is handed to the
 * ScheduleConverter resource, and then the schedule sidebar's AutoDeploySchedule binding is forced
 * to re-evaluate, because that converter's output depends on a package that the binding itself
 * does not watch.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System.Windows;

    public partial class AutoDeployPackageSidebarSingleSelection
    {
        public AutoDeployPackageSidebarSingleSelection()
        {
            InitializeComponent();
        }

        [NotNull]
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(
            "Package",
            typeof(AutoDeployPackageViewModel),
            typeof(AutoDeployPackageSidebarSingleSelection),
            new FrameworkPropertyMetadata(null, PackageChanged));

        static void PackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (AutoDeployPackageSidebarSingleSelection)d;

            // FindResource throws if the key is missing entirely; the as-cast only skips the
            // hand-over when the resource has another type.
            var converter = control.FindResource("ScheduleConverter") as ScheduleToAutoDeployConverter;
            if (converter != null)
            {
                converter.Package = e.NewValue as AutoDeployPackageViewModel;
            }

            // This must run after the converter's Package is set, otherwise UpdateTarget would
            // convert again with the old package. The null-conditional skips the refresh when no
            // binding is set on that property.
            System.Windows.Data.BindingOperations.GetBindingExpression(control.ScheduleSidebar, AutoDeployPackageScheduleSidebar.AutoDeployScheduleProperty)?.UpdateTarget();
        }

        public AutoDeployPackageViewModel Package
        {
            get { return (AutoDeployPackageViewModel)this.GetValue(PackageProperty); }
            set { this.SetValue(PackageProperty, value); }
        }
    }
}
