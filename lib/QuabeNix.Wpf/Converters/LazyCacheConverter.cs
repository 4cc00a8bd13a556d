using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace QuabeNix.Converters
{
	/// <summary>Converts a value through its <see cref="GetResult"/> handler the first time, and gives the same result for it afterwards (e.g. an editor per item).</summary>
	public sealed class LazyCacheConverter : IValueConverter
	{
		[NotNull]
		readonly ConditionalWeakTable<object, object> _results = new ConditionalWeakTable<object, object>();

		/// <summary>Asked for the result of a value not converted yet.</summary>
		public event EventHandler<LazyCacheConverterEventArgs> GetResult;

		/// <inheritdoc />
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}
			if (_results.TryGetValue(value, out var result))
			{
				return result;
			}
			var e = new LazyCacheConverterEventArgs(value);
			GetResult?.Invoke(this, e);
			if (e.Result != null)
			{
				_results.Add(value, e.Result);
			}
			return e.Result;
		}

		/// <summary>Nothing is written back.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
