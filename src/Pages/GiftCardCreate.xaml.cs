using System;
using System.Windows;
using System.Windows.Controls;

using Ixbenix.Helper;
using Ixbenix.Models;

namespace Ixbenix.Pages
{
    public class ItemLabel : Window, System.Windows.Markup.IComponentConnector
    {
        internal System.Windows.Controls.Grid GridToPrint;
        internal System.Windows.Media.RotateTransform skitAngle;
        internal System.Windows.Controls.TextBox tbSkiltName;
        internal System.Windows.Controls.TextBox tbSkiltPrice;
        internal System.Windows.Controls.TextBox tbSkiltStkKg;
        internal System.Windows.Controls.TextBox tbSkiltVolumeVeagt;
        internal System.Windows.Controls.TextBox tbSkiltKommerTal;
        internal System.Windows.Controls.Button btnPrinSkilt;
        private bool _contentLoaded;

        [System.Runtime.InteropServices.DllImport("winspool.drv", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);

        public ItemLabel(SaleLineModel item)
        {
            this.InitializeComponent();
            decimal price = 0;
            if (item.UnitName == "G") {
                this.tbSkiltStkKg.Text = "Kg";
                // A "G" unit means the stored price is per gram, so it is scaled to per kilogram.
                // For example, 0.0125 per gram becomes 12.5 per kg.
                price = TryParse.ReturnDecimalFromText(item.PriceAsIs ?? "") * 1000;
            } else {
                this.tbSkiltStkKg.Text = "Stk";
                price = TryParse.ReturnDecimalFromText(item.PriceAsIs);
            }
            // This relies on the current culture writing decimals with a comma. The whole part
            // goes in the large price box and the decimals go in the small one.
            string[] priceArray = price.ToString().Split(',');
            this.tbSkiltPrice.Text = priceArray[0];
            if (priceArray.Length > 1)
            {
                // The decimals always show as exactly two digits. They are padded, not rounded:
                // "5" becomes "50" and "125" becomes "12".
                this.tbSkiltKommerTal.Text = priceArray[1].PadRight(2, '0').Substring(0, 2);
            } else
            {
                this.tbSkiltKommerTal.Text = "00";
            }
        }

        private void btnPrinSkilt_Click(object sender, RoutedEventArgs e)
        {
            System.Drawing.Printing.PrinterSettings printertest = new System.Drawing.Printing.PrinterSettings();
            // PrintVisual without ShowDialog prints to the Windows default printer, so the small
            // label printer is made the default first. It stays the default afterwards.
            if (printertest.PrinterName != GlobalInfo.CompanyInfo.PrinterNameSmall)
            {
                SetDefaultPrinter(GlobalInfo.CompanyInfo.PrinterNameSmall);
            }
            // The whole grid is printed as it is laid out on screen, rotation included.
            System.Windows.Controls.PrintDialog printDialog1 = new System.Windows.Controls.PrintDialog();
            // Print the visual to the printer.
            printDialog1.PrintVisual(GridToPrint, $"Skilt");
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Ixbenix;component/pages/itemlabel.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.GridToPrint = (System.Windows.Controls.Grid)target;
                    break;
                case 2:
                    this.skitAngle = (System.Windows.Media.RotateTransform)target;
                    break;
                case 3:
                    this.tbSkiltName = (System.Windows.Controls.TextBox)target;
                    break;
                case 4:
                    this.tbSkiltPrice = (System.Windows.Controls.TextBox)target;
                    break;
                case 5:
                    this.tbSkiltStkKg = (System.Windows.Controls.TextBox)target;
                    break;
                case 6:
                    this.tbSkiltVolumeVeagt = (System.Windows.Controls.TextBox)target;
                    break;
                case 7:
                    this.tbSkiltKommerTal = (System.Windows.Controls.TextBox)target;
                    break;
                case 8:
                    this.btnPrinSkilt = (System.Windows.Controls.Button)target;
                    this.btnPrinSkilt.Click += new System.Windows.RoutedEventHandler(this.btnPrinSkilt_Click);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
