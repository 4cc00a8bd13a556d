using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace QuabeNix.Converters
{
	/// <summary>The converters bindings share.</summary>
	public static class StandardConverters
	{
		/// <summary>True when every bound value is true.</summary>
		[NotNull]
		public static readonly IMultiValueConverter AllTrueBooleanConverter = new MultiConverter(values => values.All(item => item is true));

		/// <summary>True when any bound value is true.</summary>
		[NotNull]
		public static readonly IMultiValueConverter AnyTrueBooleanConverter = new MultiConverter(values => values.Any(item => item is true));

		/// <summary>True when the value equals the converter parameter.</summary>
		[NotNull]
		public static readonly IValueConverter EqualsConverter = new EqualsConverter();

		/// <summary>True when the number isn't zero.</summary>
		[NotNull]
		public static readonly IValueConverter IntegerToBooleanConverter = new Converter((value, parameter) => value is int number && number != 0);

		/// <summary>The number in the text of the parameter "one|many" (e.g. "1 Package|{0} Packages").</summary>
		[NotNull]
		public static readonly IValueConverter IntegerToPluralConverter = new Converter((value, parameter) => parameter.AsString().Plural(value is int number ? number : 0));

		/// <summary>True when there is a value.</summary>
		[NotNull]
		public static readonly IValueConverter NotNullToBooleanConverter = new Converter((value, parameter) => value != null);

		/// <summary>True when there is no value.</summary>
		[NotNull]
		public static readonly IValueConverter NullToBooleanConverter = new Converter((value, parameter) => value == null);

		internal sealed class Converter : IValueConverter
		{
			[NotNull]
			readonly Func<object, object, object> _convert;

			public Converter([NotNull] Func<object, object, object> convert)
			{
				_convert = convert;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return _convert(value, parameter);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return Binding.DoNothing;
			}
		}

		sealed class MultiConverter : IMultiValueConverter
		{
			[NotNull]
			readonly Func<object[], object> _convert;

			public MultiConverter([NotNull] Func<object[], object> convert)
			{
				_convert = convert;
			}

			public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
			{
				return _convert(values);
			}

			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
			{
				return null;
			}
		}
	}
}
