/*
 * Handles the sale screen's item buttons and card payments through the VexelPay terminal API. A
 * button click loads the item, then reads the input box as a quantity, a typed price, or a
 * discount. It adds the resulting sale line and clears the box. A payment opens the terminal
 * dialog and starts a SALE transaction. It polls the transaction until a receipt, a terminal error
 * or a status ends it, then either saves the invoice or logs the result and stops the sale.
 */
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Ixbenix.Enums;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.VexelPay;
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Ixbenix.Services.VexelPay;

namespace Ixbenix.View
{
    public partial class SaleView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The item id comes from the button's name and the input box decides how the item is
        /// priced before it is added as a sale line.
        /// </summary>
        public async void btnItem_OnClick(object sender, RoutedEventArgs e)
        {
            var btn = (sender as Button);
            // Everything after the first two characters of the button name is the id, so a name of
            // two characters followed by 42 loads item 42.
            var id = TryParse.ReturnIntFromText(btn.Name.Substring(2, btn.Name.Length - 2));
            var amount = TryParse.ReturnIntFromText(tbInput.Text);
            // An empty or zero input counts as a quantity of 1.
            if (amount == 0)
                amount = 1;
            var item = await _getData.ItemByIdAsync(id);
            // Items in the Weight unit have their typed price divided by 1000; all other items use
            // it as typed.
            var pricedivider = item.UnitId == (int)UnitMainModel.Weight ? 1000 : 1;
            var priceSelected = false;

            // A typed price is expected only when the stored price for the customer's selected
            // level is zero. A null Customer or price level never matches, because null compared
            // with a number is false.
            if ((Customer?.SelectedPriceLevel?.Id == 0 && TryParse.ReturnDecimalFromText(item.Price) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 1 && TryParse.ReturnDecimalFromText(item.SpecialPrice1) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 2 && TryParse.ReturnDecimalFromText(item.SpecialPrice2) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 3 && TryParse.ReturnDecimalFromText(item.SpecialPrice3) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 4 && TryParse.ReturnDecimalFromText(item.SpecialPrice4) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 5 && TryParse.ReturnDecimalFromText(item.SpecialPrice5) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 6 && TryParse.ReturnDecimalFromText(item.SpecialPrice6) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 7 && TryParse.ReturnDecimalFromText(item.SpecialPrice7) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 8 && TryParse.ReturnDecimalFromText(item.SpecialPrice8) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 9 && TryParse.ReturnDecimalFromText(item.SpecialPrice9) == 0) ||
                (Customer?.SelectedPriceLevel?.Id == 10 && TryParse.ReturnDecimalFromText(item.SpecialPrice10) == 0)
            )
            {
                priceSelected = true;
            }

            if (priceSelected)
            {
                // Input of the form quantity*price sets both values, so 3*50 gives amount 3 and
                // price 50.
                if (tbInput.Text.Contains('*'))
                {
                    var split = tbInput.Text.Split('*');
                    amount = TryParse.ReturnIntFromText(split[0]);
                    if (amount == 0)
                        amount = 1;
                    if(GlobalInfo.CompanyInfo.Tax == false || IsExportInvoice == true)
                    {
                        // When the company Tax flag is off or the invoice is an export, the typed
                        // price is raised by the item's tax, so 100 at 25 % becomes 125.
                        split[1] = (TryParse.Return2DecimalFromText(split[1]) * (1 + (item.TaxPercent / 100)) ).ToString();
                    }
                    // The typed price is stored in the field picked by
                    // GlobalInfo.SpecialPriceLevel, not by the customer's level. For a weight
                    // item, 3*50 stores 0.05.
                    if (GlobalInfo.SpecialPriceLevel == 0)
                        item.Price = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 1)
                        item.SpecialPrice1 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 2)
                        item.SpecialPrice2 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 3)
                        item.SpecialPrice3 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 4)
                        item.SpecialPrice4 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 5)
                        item.SpecialPrice5 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 6)
                        item.SpecialPrice6 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 7)
                        item.SpecialPrice7 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 8)
                        item.SpecialPrice8 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 9)
                        item.SpecialPrice9 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                    else if (GlobalInfo.SpecialPriceLevel == 10)
                        item.SpecialPrice10 = (TryParse.Return2DecimalFromText(split[1]) / pricedivider).ToString();
                }
                else
                {
                    // Without '*' the whole input is the price and the quantity is forced to 1. It
                    // is always written to Price, whatever the price level.
                    amount = 1;
                    if (GlobalInfo.CompanyInfo.Tax == false || IsExportInvoice == true)
                    {
                        item.Price = (TryParse.Return2DecimalFromText(tbInput.Text) * (1 + (item.TaxPercent / 100)) / pricedivider).ToString();
                    }
                    else
                    {
                        item.Price = (TryParse.Return2DecimalFromText(tbInput.Text) / pricedivider).ToString();
                    }
                }
            }
            if (!priceSelected)
            {
                // A stored price of -1 marks a discount item, so the input is read as a discount
                // instead of a quantity.
                if (TryParse.Return2DecimalFromText(item.Price) == -1)
                {
                    // The number before any '%' is the discount, and an empty or zero value
                    // becomes 1.
                    var discount = TryParse.ReturnDecimalFromText(tbInput.Text.Split('%')[0]);
                    if (discount == 0)
                        discount = 1;
                    amount = 1;
					if (tbInput.Text.Contains('%'))
					{
                        var lastSaleItem = SaleItemsList.LastOrDefault();
						decimal lastTotalPrice = 1;

                        // A percent discount applies to the last sale line's TotalPriceAsIs. If
                        // there is no line, or the line total is zero, the factor stays 1.
                        if (lastSaleItem != null)
						{
							// A negative last line returns without adding anything and leaves the
							// input in place.
							if (lastSaleItem.TotalPriceAsIs < 0)
								return;

							if (lastSaleItem.TotalPriceAsIs > 0)
								lastTotalPrice = lastSaleItem.TotalPriceAsIs;
						}

						if (discount <= 100)
						{
                            item.Modelnr += $" {discount} %";
                            item.Beskrivelse += $" {discount} %";
                            // Because the stored price is -1, a 10 % input after a line totalling
                            // 200 gives -1 * 10 * 200 / 100 = -20.
                            item.Price = ((TryParse.Return2DecimalFromText(item.Price) * (discount * lastTotalPrice )) / 100).ToString();
						}
						else
						{
							// Percentages above 100 add nothing and keep the input.
							return;
						}
					}
					else
					{
						// A plain number is a fixed discount, so 15 gives -15 and empty input
						// gives -1.
						item.Price = (TryParse.Return2DecimalFromText(item.Price) * discount).ToString();
					}
                }
            }

            var loadItem = new SaleLineModel(item);
            AddItem(loadItem, amount);

            // The input is cleared only on this path; the early returns above keep it.
            tbInput.Text = "";
        }

        /// <summary>
        /// Sends the amount to the terminal and waits for the outcome, so callers should await the
        /// call before going on with the sale.
        /// </summary>
        public async Task PayWithVexelPay(decimal amount)
        {
            try
            {
                var vexelPayApi = new VexelPayApi();
                // The dialog is opened on the UI thread because this method awaits network calls.
                Dispatcher.Invoke(() =>
                {
                    vexelPayDialogBox.DialogHost.IsOpen = true;
                });

                // Each payment gets a new random reference.
                var reference = Guid.NewGuid().ToString();

                VexelPayTransactionResponseModel startResult = null;
                var saleRequest = new VexelPayTransactionRequestModel();
                // The amount is sent in minor units, so 125.50 becomes 12550 and 100 becomes 10000.
                saleRequest.amountTrans = (int)(amount * 100);
                saleRequest.transType = "SALE";
                saleRequest.reference = reference;
                startResult = await vexelPayApi.PostTransactionAsync(saleRequest);

                VexelPayStatusesModel result = new VexelPayStatusesModel();
                // A start result without a uti gets no polling; it is logged and the sale is
                // stopped.
                if (!String.IsNullOrWhiteSpace(startResult.uti))
                {

                    // Each pass waits at least 400 ms across two delays. The 1200 passes therefore
                    // give about eight minutes or more before polling gives up.
                    for (var i = 0; i < 60 * 20; i++)
                    {
                        // Errors from a single poll are swallowed and the loop simply polls again.
                        try
                        {
                            result = await vexelPayApi.GetTransactionAsync(startResult.uti);
                            if (result != null)
                            {
                                // A cardholder receipt ends polling at once, and the status check
                                // below then decides the outcome.
                                if (result?.CardholderReceipt != null)
                                    break;
                            }
                            await Task.Delay(200);
                            string terminalStatus = IpScanner.GetTerminalStatus();

                            // Any non-empty terminal status is shown as an error and ends polling.
                            if (!string.IsNullOrEmpty(terminalStatus))
                            {
                                new MessageBoxCustom(terminalStatus, MessageType.Error, MessageButtons.Ok).ShowDialog();
                                break;
                            }
                        }
                        catch (Exception)
                        {

                        }

                        // The dialog shows the newest status description, or Please Wait... until
                        // one arrives.
                        vexelPayDialogBox.Status = result?.GetStatusesList()?.LastOrDefault()?.statusDescription ?? "Please Wait...";

                        // A status value of 12 in the list also ends polling.
                        if (result?.GetStatusesList().Any(x => x.statusValue == 12) == true)
                            break;

                        await Task.Delay(200);
                    }

                    // Only a list containing status value 2 saves the invoice, with the raw result
                    // JSON, card scheme and uti. Anything else, including a timeout, is logged and
                    // the sale is stopped.
                    if (result?.GetStatusesList().Any(x => x.statusValue == 2) == true)
                        await SaveInvoice(false, JsonConvert.SerializeObject(result), result.CardScheme, startResult.uti);
                    else
                    {
                        WriteLog($"{DateTime.Now};{JsonConvert.SerializeObject(result)}");
                        StopSale();
                    }

                }
                else
                {
                    WriteLog($"{DateTime.Now};{JsonConvert.SerializeObject(startResult)}");
                    // At this point result is still the empty model created before the request.
                    WriteLog($"{DateTime.Now};{ JsonConvert.SerializeObject(result)}");
                    StopSale();
                }

                // The dialog is closed and its status reset after either outcome.
                Dispatcher.Invoke(() =>
                {
                    vexelPayDialogBox.DialogHost.IsOpen = false;
                    vexelPayDialogBox.Status = "";
                });

                vexelPayApi = null; startResult = null; result = null;
            }
            catch (Exception ex)
            {
                // Any unhandled failure is logged and stops the sale. The terminal status is then
                // shown if present, followed by the exception message.
                WriteLog($"{DateTime.Now};{JsonConvert.SerializeObject(ex)}");
                StopSale();
                string terminalStatus = IpScanner.GetTerminalStatus();
                if (!string.IsNullOrEmpty(terminalStatus))
                {
                    new MessageBoxCustom(terminalStatus, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }
    }
}
