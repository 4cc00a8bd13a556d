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

            var converter = control.FindResource("ScheduleConverter") as ScheduleToAutoDeployConverter;
            if (converter != null)
            {
                converter.Package = e.NewValue as AutoDeployPackageViewModel;
            }

            object dataContext = control.DataContext;
            control.DataContext = null;
            control.DataContext = dataContext;
        }

        public AutoDeployPackageViewModel Package
        {
            get { return (AutoDeployPackageViewModel)this.GetValue(PackageProperty); }
            set { this.SetValue(PackageProperty, value); }
        }
    }
}
