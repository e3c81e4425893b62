using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ixbenix.Helper.ViewHelper
{
    public class DynamicDecimalFormatConverter : IValueConverter
    {
        /// <summary>
        /// The static initializer reads CompanyInfo when the type is first used and throws if it is
        /// still null. Changing DecimalPlaces later affects every binding that uses this converter.
        /// </summary>
        public static int DecimalPlaces { get; set; } = GlobalInfo.CompanyInfo.DecimalPlace;

        public DynamicDecimalFormatConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter parameter must be a boxed int; a string parameter from XAML makes the
            // cast throw.
            int decimalPlaces = parameter != null ? (int)parameter : DecimalPlaces;
            if (value != null &&
                value is decimal)
            {
                // Format decimal values to ensure they always have a comma and a specified number of decimal places
                decimal decimalValue = (decimal)value;
                // en-US with swapped separators gives the Danish-style format, for example 1234.5
                // with two decimals becomes "1.234,50".
                var usCultureInfo = new CultureInfo("en-US");
                usCultureInfo.NumberFormat.NumberDecimalSeparator = ",";
                usCultureInfo.NumberFormat.NumberGroupSeparator = ".";
                return decimalValue.ToString("#,0." + new string('0', decimalPlaces), usCultureInfo);
            }
            if (value != null && value is double)
            {
                // Format double values to ensure they always have a comma and a specified number of decimal places
                double decimalValue = (double)value;
                var usCultureInfo = new CultureInfo("en-US");
                usCultureInfo.NumberFormat.NumberDecimalSeparator = ",";
                usCultureInfo.NumberFormat.NumberGroupSeparator = ".";
                return decimalValue.ToString("#,0." + new string('0', decimalPlaces), usCultureInfo);
            }
            // Handle string input
            if (value is string stringValue && decimal.TryParse(stringValue.Replace(",", "."), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
                                                                                               NumberStyles.AllowThousands,
                                                            CultureInfo.InvariantCulture, out decimal parsedValue))
            {
                var usCultureInfo = new CultureInfo("en-US");
                usCultureInfo.NumberFormat.NumberDecimalSeparator = ",";
                usCultureInfo.NumberFormat.NumberGroupSeparator = ".";
                return parsedValue.ToString("#,0." + new string('0', decimalPlaces), usCultureInfo); // Ensure it's formatted
            }

            return value; // Fallback to original value if conversion is not possible
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert back to a decimal rather than a formatted string
            if (value is string stringValue && decimal.TryParse(stringValue.Replace(".", "").Replace(",", "."), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                                                CultureInfo.InvariantCulture, out decimal decimalValue))
            {
                return decimalValue;
            }

            // UnsetValue tells the binding to skip updating the source, so the property keeps its
            // previous value.
            return DependencyProperty.UnsetValue; // Reject the input if it can't be converted back
        }
    }
}
