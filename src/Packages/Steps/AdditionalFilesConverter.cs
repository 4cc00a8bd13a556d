/*
 * Passes the files text through to the view unchanged. On the way back it removes empty or
 * whitespace-only lines along with their line breaks.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Packages.Steps
{
  public class AdditionalFilesConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return value;
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return Regex.Replace(value.AsString(), @"^\s*$[\r\n]*", "", RegexOptions.Multiline);
    }
  }
}
