/*
 * Value converter that reports whether every schedule in a selection has the same enabled state;
 * one shared instance is exposed through Converter.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Schedules
{
  public sealed class SchedulesIsEnabledSameConverter : IValueConverter
  {
    #region Implemented Interfaces

    #region IValueConverter

    public object Convert(object value,
                          Type targetType,
                          object parameter,
                          System.Globalization.CultureInfo culture)
    {
      var collection = value as SelectedSchedulesCollection;
      // Each item is compared to the first item's IsEnabled: enabled and enabled gives true,
      // enabled and disabled gives false, and a single schedule gives true. Null, another type or
      // an empty selection gives false.
      if (collection != null && collection.Any())
      {
        var firstVal = collection.First().IsEnabled;
        return collection.All(item => item.IsEnabled == firstVal);
      }

      return false;
    }

    public object ConvertBack(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
    {
      // Only one-way bindings are supported; converting back throws.
      throw new NotSupportedException();
    }

    #endregion

    #endregion

    public static SchedulesIsEnabledSameConverter Converter
    {
      get
      {
        return _converter;
      }
    }

    private static readonly SchedulesIsEnabledSameConverter _converter = new SchedulesIsEnabledSameConverter();
  }
}
