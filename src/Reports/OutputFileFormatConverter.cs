/*
 * Formats an enum value as its long display text followed by its short text shown as a file
 * extension, for one-way binding through the shared Instance. ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeNix.QuaneVik.Reports {
    internal class OutputFileFormatConverter
        : IValueConverter
    {
        public static OutputFileFormatConverter Instance
        {
            get { return _instance; }
        }

        private static readonly OutputFileFormatConverter _instance = new OutputFileFormatConverter();

        public object Convert( Object value,
                               Type targetType,
                               Object parameter,
                               CultureInfo culture ) {
            if( value != null && value.GetType().IsEnum ) {
                var shortString = ( (Enum) value ).GetDisplayShort();
                var longString = ( (Enum) value ).GetDisplayLong();
                // For example, a long text of Comma Separated and a short text of csv give "Comma
                // Separated (.csv)".
                return "{0} (.{1})".FormatWith( longString, shortString );
            }
            // Null or non-enum values show as empty text.
            return String.Empty;
        }

        public object ConvertBack( Object value,
                                   Type targetType,
                                   Object parameter,
                                   CultureInfo culture ) {
            throw new NotSupportedException();
        }
    }
}
