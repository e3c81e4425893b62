/*
 * On the way to the view, checks text against a dot-decimal pattern; edited values come back
 * unchanged.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace Ixbenix.Helper
{
   public class DecimalConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         string input = System.Convert.ToString(value);
         // Also matches "5.", ".5", a lone dot and the empty string.
         Regex regex = new Regex(@"^[.][0-9]+$|^[0-9]*[.]{0,1}[0-9]*$");
         return regex.Match(input);
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         return value;
      }
   }
}
