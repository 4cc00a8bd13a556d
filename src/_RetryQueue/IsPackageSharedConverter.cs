/*
 * Binding converter that reports whether a package details entry is shared, meaning its package
 * has a SharedDatabaseId, with an optional inversion of the result.
 */
using System;
using System.Windows.Data;

namespace QuabeNix.QuaneVik
{
    class IsPackageSharedConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PackageDetailsPackageViewModel package = value as PackageDetailsPackageViewModel;
            if (package != null)
            {
                bool result = package.Package.SharedDatabaseId != null;

                if (Invert)
                    return !result;
                return result;
            }
            // Any other input, null included, gives false, whatever Invert is set to.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotImplementedException();
        }
    }
}
