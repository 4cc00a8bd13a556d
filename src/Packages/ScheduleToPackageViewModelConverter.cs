/*
 * Value converter whose Convert returns null for every input and whose ConvertBack throws
 * NotSupportedException, so a binding through it yields no value and cannot write back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Packages
{
	public class ScheduleToPackageViewModelConverter : IValueConverter
	{
		public PackageViewModel Package { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
