/*
 * A single shared converter that tells whether a bound value's text ends in ".exe", ignoring case;
 * converting back throws.
 */
namespace QuabeNix.QuaneVik.Packages.Steps {
    using System;
    using System.Globalization;
    using System.Windows.Data;


    public class IsAnExecutableConverter : IValueConverter {
        public static IsAnExecutableConverter Instance {
            get { return _instance; }
        }

        /// <summary>
        /// The constructor is private, so the static Instance is the only object.
        /// </summary>
        private IsAnExecutableConverter() {}

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // For example, "Setup.EXE" gives true and "setup.exe.txt" gives false.
            return value.AsString().EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // Not gonna do it.  Wouldn't be prudent.
            throw new NotImplementedException("Not gonna do it. Wouldn't be prudent.");
        }

        #endregion

        private static readonly IsAnExecutableConverter _instance = new IsAnExecutableConverter();
    }
}
