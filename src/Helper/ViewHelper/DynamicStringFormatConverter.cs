using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Ixbenix.Helper.ViewHelper
{
    public class DynamicStringFormatConverter : IValueConverter
    {
        /// <summary>
        /// Same static initialization rule as DynamicDecimalFormatConverter: CompanyInfo must be
        /// loaded first.
        /// </summary>
        public static int DecimalPlaces { get; set; } = GlobalInfo.CompanyInfo.DecimalPlace;

        public DynamicStringFormatConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null values should be returned as is
            if (value == null)
            {
                return value;
            }

            // The decimal places can be set as a parameter, otherwise the company setting is used
            int decimalPlaces = parameter != null ? (int)parameter : DecimalPlaces;

            // Attempt to convert the value to a decimal
            if (decimal.TryParse(value.ToString().Replace(",", "."), NumberStyles.AllowLeadingSign |
                                                                     NumberStyles.AllowDecimalPoint |
                                                                     NumberStyles.AllowThousands, CultureInfo.InvariantCulture,
                                                                                                        out decimal decimalValue))
            {
                // Return the formatted string
                var usCultureInfo = new CultureInfo("en-US");
                usCultureInfo.NumberFormat.NumberDecimalSeparator = ",";
                usCultureInfo.NumberFormat.NumberGroupSeparator = ".";
                return decimalValue.ToString("#,0." + new string('0', decimalPlaces), usCultureInfo);
            }

            // If we could not parse, just return the original value
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert the string back to a decimal
            if (value is string stringValue && decimal.TryParse(stringValue.Replace(".", "").Replace(",", "."), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                                                CultureInfo.InvariantCulture, out decimal decimalValue))
            {
                return decimalValue;
            }

            // If we could not parse, return DependencyProperty.UnsetValue
            return DependencyProperty.UnsetValue;
        }
    }
}
