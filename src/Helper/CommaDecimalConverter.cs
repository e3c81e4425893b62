/*
 * Converts between values and text fields that use a comma as the decimal separator: values go out
 * as strings, and only comma-decimal digit strings come back.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Ixbenix.Helper
{
   public class CommaDecimalConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value == null)
            return null;
         return value.ToString();
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         // A lone "," becomes "0,", which the pattern accepts.
         if (value != null)
            value = (value.ToString() == ",") ? "0" + value?.ToString() : value;

         string input = System.Convert.ToString(value);
         // Accepts "12", "12,", "12,5" and ",5"; "1.5", "-3" and empty input fail and become "".
         Regex regex = new Regex(@"^(\d+[,]\d*|\d*[,]?\d+)$");

         if (regex.IsMatch(input))
         {
            return input;
         }
         else
         {
            // If the string doesn't match the pattern, return an empty string
            return "";
         }
      }
   }
}
