using System;
using System.ComponentModel;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Converters;
using QuabeNix.QuaneVik.Commands;
using DevExpress.Xpf.Grid;

namespace QuabeNix.QuaneVik.Library
{
    /// <summary>
    /// A check item for one package version of a schedule. It is checked when that version is the
    /// schedule's current version, and running it makes that version current.
    /// </summary>
    internal class ChangeCurrentVersionMenuItem : CommandCheckMenuBarItem
    {
        private readonly AutoDeploySchedulePackageViewModel _schedule;

        private readonly LibraryPackageVersionViewModel _version;

        private ChangeCurrentVersionMenuItem(AutoDeploySchedulePackageViewModel schedule, LibraryPackageVersionViewModel version)
        {
            _schedule = schedule;
            _version = version;

            // IsChecked compares against a version captured when the binding is created, so it
            // must be rebuilt whenever CurrentVersion changes.
            schedule.PropertyChanged.Subscribe(SchedulePropertyChanged);

            DataContext = version;
            SetBinding(TextProperty, new Binding(LibraryPackageVersionViewModel.VersionDisplayLatestProperty.Name));

            Command = schedule.Commands.SetCurrentVersion;
            CommandParameter = version;

            SetIsCheckedBinding();
        }

        /// <summary>
        /// Produces one menu item per version of the schedule's package, kept bound to Versions.
        /// Any value that is not a schedule gives null.
        /// </summary>
        private sealed class MenuConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                var schedule = value as AutoDeploySchedulePackageViewModel;
                if (schedule != null)
                {
                    var menus = new ViewModelList<ChangeCurrentVersionMenuItem>();
                    menus.BindTo(schedule.LibraryPackage.Versions, item => new ChangeCurrentVersionMenuItem(schedule, item));
                    return menus;
                }

                return null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private static readonly MenuConverter _converter = new MenuConverter();

        public static IValueConverter Converter
        {
            get { return _converter; }
        }

        private void SchedulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.HasProperty(AutoDeploySchedulePackageViewModel.CurrentVersionProperty.Name))
            {
                SetIsCheckedBinding();
            }
        }

        /// <summary>
        /// The binding has no Path, so its source is this item's DataContext (its version). It is
        /// compared with the current version captured at this moment.
        /// </summary>
        private void SetIsCheckedBinding()
        {
            var binding = new Binding
            {
                ConverterParameter = _schedule.CurrentVersion,
                Converter = StandardConverters.EqualsConverter,
            };
            SetBinding(IsCheckedProperty, binding);
        }
    }
}
