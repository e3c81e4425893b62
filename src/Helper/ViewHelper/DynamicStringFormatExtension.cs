using System;
using System.Windows.Markup;

namespace Ixbenix.Helper.ViewHelper
{
    // We name it "DynamicStringFormatExtension" not "DynamicStringFormat".
    // Because there is a class name "StringFormatExtension" existing
    // wpf XAML will try to search a existing class first
    public class DynamicStringFormatExtension : MarkupExtension
    {
        private int IntDecimalPlaces { get; set; }

        /// <summary>
        /// Reads CompanyInfo once, when the markup is parsed, so CompanyInfo must be loaded before
        /// any XAML that uses this extension.
        /// </summary>
        public DynamicStringFormatExtension()
        {
            IntDecimalPlaces = GlobalInfo.CompanyInfo.DecimalPlace;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // string formating for decimals
            var decFormatString = "#,0.";
            for (var i = 0; i < IntDecimalPlaces; i++)
            {
                decFormatString += "0";
            }
            return "{0:" + decFormatString + "}";
        }
    }
}
