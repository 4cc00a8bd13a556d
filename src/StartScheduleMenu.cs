/*
 * Builds the "Start Schedule" menu-bar menu from three dependency properties: Schedule, Package
 * and AutoDeploy. Each property's change callback raises its own event, and the constructor
 * subscribes RefreshSubMenus to all three, so any change rebuilds the item list in place inside
 * _menus, which is the menu's ItemsSource. GetSubMenus holds the single rule for which items
 * appear and in what order. MenuConverter exposes the same rule to multi-bindings, taking the
 * schedule from the first bound value and the package or auto-deploy package from the second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.QuaneVik.Library;

namespace QuabeNix.QuaneVik
{
    public class StartScheduleMenu : MenuBarMenu
    {
        /// <summary>
        /// The list bound as ItemsSource; it is cleared and refilled rather than replaced, so the
        /// binding set in the constructor keeps pointing at the live list.
        /// </summary>
        private readonly ViewModelList<object> _menus = new ViewModelList<object>();

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Package"/> value dependency property.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageProperty =
            DependencyProperty.Register
                ("Package",
                 typeof(PackageViewModel),
                 typeof(StartScheduleMenu),
                 new FrameworkPropertyMetadata(null, OnPackageChanged));

        /// <summary>
        /// Identifies the <see cref="Schedule"/> value dependency property.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty ScheduleProperty =
            DependencyProperty.Register
                ("Schedule",
                 typeof(ScheduleViewModel),
                 typeof(StartScheduleMenu),
                 new FrameworkPropertyMetadata(null, OnScheduleChanged));

        /// <summary>
        /// Identifies the <see cref="AutoDeploy"/> value dependency property.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty AutoDeployProperty =
            DependencyProperty.Register(
                "AutoDeploy",
                typeof(AutoDeployPackageViewModel),
                typeof(StartScheduleMenu),
                new FrameworkPropertyMetadata(null, OnAutoDeployChanged));

        /// <summary>
        /// Gets the <see cref="AutoDeploy"/> value.
        /// </summary>
        public AutoDeployPackageViewModel AutoDeploy
        {
            [DebuggerStepThrough]
            get { return (AutoDeployPackageViewModel)GetValue(AutoDeployProperty); }
            [DebuggerStepThrough]
            set { SetValue(AutoDeployProperty, value); }
        }
        /// <summary>
        /// Each change callback only forwards to its event; the rebuild happens because the
        /// constructor hooks RefreshSubMenus to AutoDeployChanged, PackageChanged and
        /// ScheduleChanged.
        /// </summary>
        private static void OnAutoDeployChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StartScheduleMenu)d).AutoDeployChanged?.Invoke(d, e);
        }

        private static void OnPackageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StartScheduleMenu)d).PackageChanged?.Invoke(d, e);
        }

        private static void OnScheduleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StartScheduleMenu)d).ScheduleChanged?.Invoke(d, e);
        }

        /// <summary>
        /// Gets the <see cref="Package"/> value.
        /// </summary>
        public PackageViewModel Package
        {
            [DebuggerStepThrough]
            get { return (PackageViewModel)GetValue(PackageProperty); }
            [DebuggerStepThrough]
            set { SetValue(PackageProperty, value); }
        }

        /// <summary>
        /// Gets the <see cref="Schedule"/> value.
        /// </summary>
        public ScheduleViewModel Schedule
        {
            [DebuggerStepThrough]
            get { return (ScheduleViewModel)GetValue(ScheduleProperty); }
            [DebuggerStepThrough]
            set { SetValue(ScheduleProperty, value); }
        }
        #endregion
        #region Change Callbacks
        /// <summary>Occurs when the value of the <see cref="AutoDeployProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler AutoDeployChanged;
        /// <summary>Occurs when the value of the <see cref="PackageProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler PackageChanged;
        /// <summary>Occurs when the value of the <see cref="ScheduleProperty"/> is changed.</summary>
        public event DependencyPropertyChangedEventHandler ScheduleChanged;
        #endregion
        public StartScheduleMenu()
        {
            Text = "Start Schedule";
            Icon = ApplicationIcons.Deployment;
            ItemsSource = _menus;

            // Subscribe to ourselves so we can refresh our menu items for any of our dependency properties
            ScheduleChanged += RefreshSubMenus;
            PackageChanged += RefreshSubMenus;
            AutoDeployChanged += RefreshSubMenus;
        }

        /// <summary>
        /// Produces, in order: an optional default item for the package or auto-deploy package plus
        /// a separator, an item for the whole schedule plus a separator, then one item per entry in
        /// schedule.PackageDetails. For example, a schedule with 2 package details and a package
        /// set gives 2 + 2 + 2 = 6 entries.
        /// </summary>
        private static IEnumerable<object> GetSubMenus(
            ScheduleViewModel schedule,
            PackageViewModel package,
            AutoDeployPackageViewModel autoDeploy)
        {
            var result = new List<object>();
            // Without a schedule the result is an empty list rather than null, so RefreshSubMenus
            // still gets a sequence and the menu simply ends up empty.
            if (schedule == null)
            {
                return result;
            }

            // Add the Deploy Package/Schedule default option
            if (package != null)
            {
                // Package is checked first, so when both package and autoDeploy are non-null only
                // the package item is added.
                result.Add(new StartScheduleMenuItem(package, schedule));
                result.Add(new Separator());
            }
            else if (autoDeploy != null)
            {
                result.Add(new StartScheduleMenuItem(autoDeploy, schedule));
                result.Add(new Separator());
            }

            result.Add(new StartScheduleMenuItem(schedule));
            result.Add(new Separator());

            // Add each package and deploy item
            foreach (PackageDetailsViewModel packageDetails in schedule.PackageDetails)
            {
                result.Add(new StartScheduleMenuItem(packageDetails, schedule));
            }

            return result;
        }

        /// <summary>
        /// The converter keeps no state, so a single static instance serves every binding that uses
        /// Converter.
        /// </summary>
        private static readonly MenuConverter _converter = new MenuConverter();
        public static IMultiValueConverter Converter => _converter;

        private sealed class MenuConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // A missing or non-schedule first value returns null here, whereas GetSubMenus on
                // the same input would return an empty list.
                var schedule = values[0] as ScheduleViewModel;
                if (schedule != null)
                {
                    // The second value is tried as both types with "as"; any cast that fails
                    // yields null, and GetSubMenus then picks package over autoDeploy if both are
                    // set.
                    var package = values[1] as PackageViewModel;
                    var autoDeploy = values[1] as AutoDeployPackageViewModel;

                    return GetSubMenus(schedule, package, autoDeploy);
                }
                return null;
            }

            /// <summary>
            /// The conversion is one-way; the menu items are built from the values and never
            /// written back.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The event arguments are ignored; the list is rebuilt from the current values of all
        /// three properties, so one handler works for whichever property changed.
        /// </summary>
        private void RefreshSubMenus(object sender, DependencyPropertyChangedEventArgs e)
        {
            _menus.Clear();
            _menus.AddItems(GetSubMenus(Schedule, Package, AutoDeploy));
        }

    }
}
