using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.Converters
{
	/// <summary>Tells whether the bound value equals the converter parameter, or else the value given to the converter.</summary>
	public sealed class EqualsConverter : IValueConverter
	{
		[CanBeNull]
		readonly object _value;

		/// <summary>Compares with the converter parameter.</summary>
		public EqualsConverter()
		{
		}

		/// <summary>Compares with the value (unless a converter parameter is given).</summary>
		public EqualsConverter([CanBeNull] object value)
		{
			_value = value;
		}

		/// <inheritdoc />
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Equals(value, parameter ?? _value);
		}

		/// <summary>Nothing is written back.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
