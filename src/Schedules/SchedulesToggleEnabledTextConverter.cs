/*
 * Value converter that turns an enabled flag into the label of the enable/disable command; one
 * shared instance is exposed through Converter.
 */
using System;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Schedules
{
  public sealed class SchedulesToggleEnabledTextConverter : IValueConverter
  {
    #region Implemented Interfaces

    #region IValueConverter

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Only a boxed true gives "Disable Schedule"; false, null or a non-boolean value gives
      // "Enable Schedule".
      bool? isEnabled = value as bool?;
      var text = "Enable Schedule";
      if (isEnabled == true)
      {
        text = "Disable Schedule";
      }
      return text;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    #endregion

    #endregion

    public static SchedulesToggleEnabledTextConverter Converter
    {
      get
      {
        return _converter;
      }
    }

    private static readonly SchedulesToggleEnabledTextConverter _converter = new SchedulesToggleEnabledTextConverter();
  }
}
