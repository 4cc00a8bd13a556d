/*
 * One-way WPF converter that maps a sequence of library packages to auto-deploy package view
 * models, looked up by each package's id. Input that is not such a sequence, including null,
 * yields null, and ConvertBack throws NotSupportedException.
 */
namespace QuabeNix.QuaneVik.Library
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    class LibraryPackageViewModelToAutoDeployPackageViewModelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = value as IEnumerable<LibraryPackageViewModel>;

            if (list != null)
            {
                // ToList runs the Get lookups once, so the binding target receives a fixed list
                // instead of a query re-run on each enumeration.
                return list
                    .Select(item => AutoDeployPackageViewModel.Get(item.PackageId))
                    .ToList();
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
