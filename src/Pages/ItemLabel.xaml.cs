/*
 * Shows a price label for one sale line and prints it on the company's small printer. The
 * constructor splits the price into a whole part and two decimal digits, which go into separate
 * text blocks.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Ixbenix.Helper;
using Ixbenix.Models;

namespace Ixbenix.Pages
{
    public partial class ItemLabel : Window
    {
        [System.Runtime.InteropServices.DllImport("winspool.drv", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);

        public ItemLabel(SaleLineModel item)
        {
            this.InitializeComponent();
            this.tbSkiltName.Text = item.Description;
            decimal price = 0;
            // A unit of "G" means a price per gram, so it is multiplied by 1000 and shown per Kg,
            // e.g. 0.025 per gram becomes 25.
            if (item.UnitName == "G") {
                this.tbSkiltStkKg.Text = "Kg";
                price = TryParse.ReturnDecimalFromText(item.PriceAsIs ?? "") * 1000;
            } else {
                this.tbSkiltStkKg.Text = "Stk";
                price = TryParse.ReturnDecimalFromText(item.PriceAsIs);
            }
            // Splitting on ',' depends on the current culture's ToString. 12.5 gives "12" and
            // "50", and 3.456 gives "3" and "45", cut rather than rounded. A culture that writes
            // '.' leaves the whole text in tbSkiltPrice with "00".
            string[] priceArray = price.ToString().Split(',');
            this.tbSkiltPrice.Text = priceArray[0];
            if (priceArray.Length > 1)
            {
                this.tbSkiltKommerTal.Text = priceArray[1].PadRight(2, '0').Substring(0, 2);
            } else
            {
                this.tbSkiltKommerTal.Text = "00";
            }
        }

        private void btnPrinSkilt_Click(object sender, RoutedEventArgs e)
        {
            System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
            // A new PrinterSettings reports the system default printer, which is switched to the
            // configured small printer when the two differ. PrintVisual is called without showing
            // the dialog, so it prints to that default.
            if (printerSettings.PrinterName != GlobalInfo.CompanyInfo.PrinterNameSmall)
            {
                SetDefaultPrinter(GlobalInfo.CompanyInfo.PrinterNameSmall);
            }
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
            // Print the visual to the printer.
            printDialog.PrintVisual(GridToPrint, $"Skilt");
        }
    }
}
