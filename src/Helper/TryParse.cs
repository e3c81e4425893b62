using System;
using System.Globalization;

namespace Ixbenix.Helper
{
    /// <summary>
    /// Reads numbers and dates from text without throwing, and writes amounts the Danish way:
    /// decimal comma and dot between thousands, so 1234.5 is "1.234,50". Text that does not
    /// parse gives 0, or DateTime.MinValue for a date.
    /// </summary>
    public static class TryParse
    {
        private static readonly NumberFormatInfo Danish = new NumberFormatInfo
        {
            NumberDecimalSeparator = ",",
            NumberGroupSeparator = ".",
        };

        public static int ReturnIntFromText(this string text)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        /// <summary>
        /// Text with a comma is read the Danish way ("1.234,5"); text without one takes a dot as
        /// the decimal point, as numbers read from the database come ("12.5").
        /// </summary>
        public static decimal ReturnDecimalFromText(this string text)
        {
            var format = text != null && text.Contains(",") ? Danish : NumberFormatInfo.InvariantInfo;
            return decimal.TryParse(text, NumberStyles.Number, format, out var result) ? result : 0;
        }

        public static decimal Return2DecimalFromText(this string text)
        {
            return Return2DecimalFromDecimal(ReturnDecimalFromText(text));
        }

        public static decimal Return2DecimalFromDecimal(decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Reads a date as the program shows it, such as "24-12-2026".
        /// </summary>
        public static DateTime ReturnDateTimeFromText(string text)
        {
            return DateTime.TryParseExact(text, GlobalInfo.DateOnlyFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                || DateTime.TryParse(text, CultureInfo.GetCultureInfo("da-DK"), DateTimeStyles.None, out date)
                ? date
                : DateTime.MinValue;
        }

        public static string NumberFormat(this decimal value)
        {
            return value.ToString("N2", Danish);
        }

        public static string NumberFormat(this double value)
        {
            return NumberFormat((decimal)value);
        }

        public static string NumberFormat(this string text)
        {
            return NumberFormat(ReturnDecimalFromText(text));
        }
    }
}
