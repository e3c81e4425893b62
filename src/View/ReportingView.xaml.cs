using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for ReportingView.xaml
    /// </summary>
    public partial class ReportingView : UserControl
    {
        /// <summary>
        /// Null until the language load finishes, which may be after the constructor returns.
        /// </summary>
        private Dictionary<string, string> messageName;
        private readonly ReportPurchaseHelper purchaseReport = new ReportPurchaseHelper();
        private readonly GlobalFunctions globalFunctions = new GlobalFunctions();

        public ReportingView()
        {
            InitializeComponent();
            TabItemPurchaseRapportering.DataContext = purchaseReport;
            dpFrom.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dpTo.SelectedDate = DateTime.Today;

            Thread languageThread = new Thread(() =>
            {
                // Invoke runs the lambda on the UI thread, and the async lambda returns at its
                // first await, so the thread ends before the texts arrive.
                this.Dispatcher.Invoke(new Action(async () =>
                {
                    messageName = await Helper.Language.GetUserLanguage(this, "Rapportering", "");
                }));
            });
            languageThread.Start();



            // Needs a "Reporting" entry in UserRights, which the menu requires to open this view.
            if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == "Reporting").Tab1)
            {
                this.TabItemSaleRapportering.IsEnabled = false;
            }

            if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == "Reporting").Tab2)
            {
                this.TabItemPurchaseRapportering.IsEnabled = false;
            }


            if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == "Reporting").Tab3)
            {
                this.TabItemAccounting.IsEnabled = false;
            }
        }

        private DateTime FromDate => dpFrom.SelectedDate ?? DateTime.Today;
        private DateTime ToDate => dpTo.SelectedDate ?? DateTime.Today;

        /// <summary>
        /// The sales vouchers of the period as the accountant export computes them.
        /// </summary>
        private async void BtnSale_Click(object sender, RoutedEventArgs e)
        {
            dgSale.ItemsSource = await globalFunctions.GetSalesForAccounting(FromDate, ToDate, false);
        }

        /// <summary>
        /// The purchase vouchers of the period.
        /// </summary>
        private async void BtnPurchase_Click(object sender, RoutedEventArgs e)
        {
            purchaseReport.QueryInProgress(true);
            purchaseReport.Items.Clear();
            foreach (var purchase in await new GetData().PurchasesAsync(FromDate, ToDate))
                purchaseReport.Items.Add(purchase);
            purchaseReport.Count = purchaseReport.Items.Count;
            purchaseReport.QueryInProgress(false);
        }

        /// <summary>
        /// Opens the selected voucher's document, stored under its number in the purchase folder.
        /// </summary>
        private void BtnDocument_Click(object sender, RoutedEventArgs e)
        {
            if (purchaseReport.SelectedItem != null)
                new DocumentBrowser(purchaseReport.SelectedItem.Id.ToString()).Show();
        }

        /// <summary>
        /// Writes the accountant's PDF and the two CSV files of the period, as the quarterly
        /// email does.
        /// </summary>
        private async void BtnAccounting_Click(object sender, RoutedEventArgs e)
        {
            var files = await new Services.Accountant.AccountingReportService().CreateFiles(FromDate, ToDate, await globalFunctions.GetSalesForAccounting(FromDate, ToDate, false));
            tbAccountingFiles.Text = string.Join(Environment.NewLine, files);
        }
    }
}
