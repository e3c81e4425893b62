using Ixbenix.Common;
using Ixbenix.Enums;
using Ixbenix.Fiskaly;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.Fiskaly;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Verifone.Vim.Api.DeviceRequests.Display;
using Verifone.Vim.Api.Results;

namespace Ixbenix.View
{
    /// <summary>
    /// The sale screen's basket, totals, saving, touch menu, tables and orders, and the answers of
    /// the card terminals.
    /// </summary>
    public partial class SaleView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The open order taken into the basket, which the sale completes; 0 when there is none.
        /// </summary>
        private int openOrderId;
        private int posPlusReceiptNumber;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The payment chosen for the card amount: an Id of the Payment table, 0 for none.
        /// </summary>
        public int PaymentId { get; set; }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Basket

        /// <summary>
        /// Adds a line of quantity units (grams for a weighed item, read from the scale when the
        /// company weighs automatically), with the offer discount it earns, then merges equal
        /// lines. The first line starts the fiscal transaction.
        /// </summary>
        private async void AddItem(SaleLineModel line, int quantity)
        {
            try
            {
                if (!await StartTransactionOnAddItem())
                    return;
                if (line.UnitId == (int)UnitMainModel.Weight && GlobalInfo.CompanyInfo.AutoWeight)
                    quantity = (int)new Weight(GlobalInfo.CompanyInfo.SerialPortOfWeifgt, GlobalInfo.CompanyInfo.WeightName).getWeight();
                line.Quantity = quantity;
                line.PriceWithTax = line.DecimalPriceAsIs;
                CalculateLine(line);
                line.Id = SaleItemsList.Count + 1;
                SaleItemsList.Add(line);

                if (line.OfferId > 0)
                {
                    var discount = await globalFunctions.TestOffer(line.ItemId, line.OfferId.Value, quantity, line.PriceWithTax, true);
                    if (discount < 0)
                    {
                        var offerLine = new SaleLineModel(Offer.First()) { IsOffer = true, TaxId = line.TaxId, TaxPercent = line.TaxPercent, PriceAsIs = discount.ToString() };
                        offerLine.Quantity = 1;
                        offerLine.PriceWithTax = discount;
                        CalculateLine(offerLine);
                        offerLine.Id = SaleItemsList.Count + 1;
                        SaleItemsList.Add(offerLine);
                    }
                }

                GroupSaleLines();
                await UpdateTotalPrice();
                await UpdateOrderTransactionOnAddItem();
                if (GlobalInfo.CompanyInfo.SerialPortOfLED?.StartsWith("COM") == true)
                    ledDisplay.writeTextToLedDisplay(line.Description, globalFunctions.ShowAmount(line.TotalPriceAsIs, false), LabelTotalBelob.Text);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// The line's totals from its unit price with VAT: the VAT in it, and without VAT on an
        /// export invoice. The shown total is with VAT when the company shows prices with VAT.
        /// </summary>
        private void CalculateLine(SaleLineModel line)
        {
            var total = line.PriceWithTax * line.Quantity;
            var vat = total * line.TaxPercent / (100 + line.TaxPercent);
            if (IsExportInvoice)
            {
                total -= vat;
                vat = 0;
            }
            line.TotalPriceWithTax = Math.Round(total, 2, MidpointRounding.AwayFromZero);
            line.TotalTaxValue = Math.Round(vat, 2, MidpointRounding.AwayFromZero);
            line.TotalPriceAsIs = GlobalInfo.CompanyInfo.Tax ? line.TotalPriceWithTax : line.TotalPriceWithTax - line.TotalTaxValue;
        }

        /// <summary>
        /// The totals, VAT and amount to pay (rounded as the country rounds cash), also on the
        /// customer display. The payment entered so far is cleared.
        /// </summary>
        private Task UpdateTotalPrice()
        {
            var total = SaleItemsList.Sum(x => x.TotalPriceWithTax);
            var vat = SaleItemsList.Sum(x => x.TotalTaxValue);
            GlobalTotal = total;
            tbTotalIkkeAfrund.Text = globalFunctions.ShowAmount(total, false);
            LabelTotalBelob.Text = globalFunctions.ShowAmount(total, true);
            TextBoxMoms.Text = globalFunctions.ShowAmount(vat, false);
            tbSubTotalNetto.Text = globalFunctions.ShowAmount(total - vat, false);
            textBoxKontant.Text = "0";
            textBoxDankort.Text = "0";
            tbKreditTotal.Text = "0";
            LabTilbagB.Text = "0";
            PaymentId = 0;
            btnKontantOneOne.IsEnabled = true;
            OnPropertyChanged(nameof(SaleItemsList));
            BtnSaleEnable();
            if (customerDisplay != null)
                customerDisplay.LabelTotalBelob.Text = LabelTotalBelob.Text;
            return Task.CompletedTask;
        }

        /// <summary>
        /// A change of the selected line's quantity or price is counted into its totals.
        /// </summary>
        private async void ChildObjectValueChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SaleLineModel.Quantity) || e.PropertyName == nameof(SaleLineModel.PriceWithTax))
            {
                CalculateLine((SaleLineModel)sender);
                await UpdateTotalPrice();
            }
        }

        /// <summary>
        /// An export invoice has no VAT: the lines are counted again, and table orders are saved
        /// as export too.
        /// </summary>
        private void OnExportChange()
        {
            GlobalInfo.ExportInvoice = IsExportInvoice;
            if (SaleItemsList == null)
                return;
            foreach (var line in SaleItemsList)
                CalculateLine(line);
            UpdateTotalPrice();
        }

        /// <summary>
        /// The customer with this id; their price level becomes the level items are sold at.
        /// </summary>
        private async void GetCustomer(string id)
        {
            Customer = await _getData.CustomerByIdAsync(id.ReturnIntFromText()) ?? new CustomerModel();
            Customer.SelectedPriceLevel = new PriceLevelModel { Id = Customer.PriceLevel };
            GlobalInfo.SpecialPriceLevel = Customer.PriceLevel;
            OnPropertyChanged(nameof(Customer));
        }

        private void GetSpecialPriceLevel(int level)
        {
            GlobalInfo.SpecialPriceLevel = level;
        }

        /// <summary>
        /// Enter adds the item whose number or barcode is typed last, as its touch button does;
        /// what stands in front of the last "*" is the button's input, as in "3*4711".
        /// </summary>
        private async void tbInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter || string.IsNullOrWhiteSpace(tbInput.Text))
                return;
            var text = tbInput.Text.Trim();
            var star = text.LastIndexOf('*');
            var item = await _getData.ItemByIdentityAsync(text.Substring(star + 1));
            if (item.Id == 0)
            {
                new MessageBoxCustom("Varen findes ikke: " + text.Substring(star + 1), MessageType.Info, MessageButtons.Ok).ShowDialog();
                return;
            }
            tbInput.Text = star < 0 ? "" : text.Substring(0, star);
            btnItem_OnClick(new Button { Name = "bt" + item.Id }, e);
        }

        /// <summary>
        /// The line to change: the selected one, else the last.
        /// </summary>
        private SaleLineModel CurrentLine => SaleItemsList.Contains(SelectedItem) ? SelectedItem : SaleItemsList.LastOrDefault();

        /// <summary>
        /// A discount of the percent typed on the current line, as a line of the Divers item.
        /// </summary>
        private void BtnDiscount_Click(object sender, RoutedEventArgs e)
        {
            var line = CurrentLine;
            var percent = tbInput.Text.ReturnDecimalFromText();
            if (line == null || percent <= 0 || percent > 100)
                return;
            var amount = Math.Round(-line.PriceWithTax * line.Quantity * percent / 100, 2, MidpointRounding.AwayFromZero);
            var discount = new SaleLineModel
            {
                ItemId = DiversItem.ItemId,
                ItemNumber = DiversItem.ItemNumber,
                Description = $"Rabat {percent} % {line.Description}",
                UnitId = DiversItem.UnitId,
                TaxId = line.TaxId,
                TaxPercent = line.TaxPercent,
                PriceAsIs = amount.ToString()
            };
            tbInput.Text = "";
            AddItem(discount, 1);
        }

        /// <summary>
        /// The text typed becomes the current line's comment, printed under it.
        /// </summary>
        private void BtnSaleComment_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentLine == null)
                return;
            CurrentLine.Comment = tbInput.Text;
            tbInput.Text = "";
        }

        /// <summary>
        /// The quantity typed, or "quantity*price", replaces the current line's; the price is
        /// taken as btnItem_OnClick takes a typed price (per kilo for a weighed item).
        /// </summary>
        private void BtnUpdateLines_Click(object sender, RoutedEventArgs e)
        {
            var line = CurrentLine;
            if (line == null || string.IsNullOrWhiteSpace(tbInput.Text))
                return;
            var parts = tbInput.Text.Split('*');
            if (parts.Length > 1)
            {
                var price = parts[1].Return2DecimalFromText();
                if (GlobalInfo.CompanyInfo.Tax == false || IsExportInvoice)
                    price *= 1 + line.TaxPercent / 100;
                line.PriceAsIs = (price / (line.UnitId == (int)UnitMainModel.Weight ? 1000 : 1)).ToString();
                line.PriceWithTax = line.DecimalPriceAsIs;
            }
            line.Quantity = parts[0].ReturnIntFromText();
            CalculateLine(line);
            tbInput.Text = "";
            UpdateTotalPrice();
        }

        /// <summary>
        /// Removes the current line; an item on offer also drops the offer lines it earned.
        /// </summary>
        private async void BtnDeleteLine_Click(object sender, RoutedEventArgs e)
        {
            var line = CurrentLine;
            if (line == null)
                return;
            SaleItemsList.Remove(line);
            if (line.OfferId > 0)
            {
                await globalFunctions.TestOffer(line.ItemId, line.OfferId.Value, 0, line.PriceWithTax, false);
                foreach (var offerLine in SaleItemsList.Where(x => x.IsOffer).ToList())
                    SaleItemsList.Remove(offerLine);
            }
            var id = 1;
            foreach (var item in SaleItemsList)
                item.Id = id++;
            await UpdateTotalPrice();
        }

        /// <summary>
        /// The price sign of the current line's item.
        /// </summary>
        private void BtnItemLabel_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentLine != null)
                new Pages.ItemLabel(CurrentLine).ShowDialog();
        }

        /// <summary>
        /// The current line's item, its name and ingredients, on a 62x100 label of the 100 mm label printer.
        /// </summary>
        private async void BtnLabel62x100_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentLine == null)
                return;
            try
            {
                var item = await _getData.ItemByIdAsync(CurrentLine.ItemId);
                new Services.BrotherLabelPrinter.LabelPrinter().Print62x100(item.Beskrivelse, item.Ingredients ?? "", new List<string>(), 1);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// The cash and card rows show once a payment is entered.
        /// </summary>
        private void PaymentField_TextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (var (caption, field) in new (FrameworkElement, TextBox)[] { (TextBlockKontant, textBoxKontant), (TextBlockDankort, textBoxDankort), (TextBlockTilbage, LabTilbagB) })
                caption.Visibility = field.Visibility = field.Text.Return2DecimalFromText() != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Only a basket with lines in an open till is sold. In Sweden the receipt is registered
        /// with the control unit first.
        /// </summary>
        private async Task<bool> SaleValidation()
        {
            if (SaleItemsList.Count == 0)
                return false;
            if (!await _getData.KasseAfstemningStatusAsync())
            {
                new MessageBoxCustom("Kassen er ikke åben. Åbn kassen før salg.", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                return false;
            }
            invoiceDate = DateTime.Now;
            if (_posPlusApi != null)
            {
                var header = await _addData.PosPlusSaleHeaderAsync(invoiceDate);
                var response = await _posPlusApi.PostTransactionAsync(header.ReceiptNumber, SaleItemsList.ToList(), invoiceDate, false, false, null);
                await _updateData.PosPlusSaleHeaderResponseAsync(header.Id, response.Content);
                if (!response.IsSuccessStatusCode)
                {
                    new MessageBoxCustom("Kontrolenheden svarer ikke: " + response.Content, MessageType.Error, MessageButtons.Ok).ShowDialog();
                    return false;
                }
                posPlusSaleHeaderId = header.Id;
                posPlusReceiptNumber = header.ReceiptNumber;
            }
            return true;
        }

        /// <summary>
        /// Saves the basket as a receipt with the payment's data (isCredit is false at every call):
        /// paymentInfo, cardScheme and paymentGuId are what the payment hands on (the terminal's
        /// answer, the card scheme and the transaction id; for MobilePay its reference and key).
        /// Then the fiscal signing is finished, gift cards and orders are settled, the receipt
        /// printed and the drawer opened as the company settings say, and the screen is cleared.
        /// </summary>
        private async Task SaveInvoice(bool isCredit, string paymentInfo, string cardScheme, string paymentGuId)
        {
            await Dispatcher.Invoke(async () =>
            {
                var kontant = textBoxKontant.Text.Return2DecimalFromText();
                var dankort = textBoxDankort.Text.Return2DecimalFromText();
                var tilbage = LabTilbagB.Text.Return2DecimalFromText();
                var lines = SaleItemsList.ToList();

                await FiskalyEndTransactionAsync(TxState.FINISHED, FiskalyTransaction.Receipt_type, FiskalyTransaction.TransactionId);

                var invoiceNo = await dbconnection.SaveReceipt(kontant, dankort, Customer, lines, tilbage, IsExportInvoice, paymentInfo, PaymentId, cardScheme, paymentGuId, invoiceDate);
                if (invoiceNo < 1)
                {
                    StopSale();
                    return;
                }

                await FiskalyUpdateHeaderId(invoiceNo);
                if (posPlusSaleHeaderId > 0)
                {
                    await _updateData.PosPlusSaleHeaderIdAsync(posPlusSaleHeaderId, invoiceNo);
                    posPlusSaleHeaderId = 0;
                }
                foreach (var line in lines.Where(x => x.ItemNumber == GiftCardSale))
                    await _addData.GiftCardHeaderAsync(new GiftCardModel { Number = line.Comment, Amount = line.TotalPriceWithTax.ToString(), ExpirationDate = DateTime.Today.AddYears(3) });
                foreach (var line in lines.Where(x => x.ItemNumber == GiftCardPayment))
                    await _addData.GiftCardLineAsync(invoiceNo, line.TotalPriceWithTax, line.Comment);
                if (openOrderId > 0)
                    await _updateData.ImmediateBilagHeader_IsOrderCompletedAsync(openOrderId);
                if (!string.IsNullOrEmpty(tbTableNo.Text))
                    await dbconnection.SaveTableOrder(tbTableNo.Text, new List<SaleLineModel>(), "");

                if (GlobalInfo.CompanyInfo.AutoPrintPos)
                    PrintFunctions.Print80(invoiceNo.ToString(), SupportedPrint.Invoice);
                if (GlobalInfo.CompanyInfo.AutoPrintKitchen)
                    PrintFunctions.Print80Kitchen(invoiceNo.ToString(), SupportedPrint.Invoice);
                if ((GlobalInfo.CompanyInfo.AutoOpenCashDrowerForCash && kontant != 0) || (GlobalInfo.CompanyInfo.AutoOpenCashDrowerForDankort && dankort != 0))
                    CashDrawerHelper.Open();

                PlayMp3File(true);
                await ClearSale();
                await PengIkassen();
            });
        }

        /// <summary>
        /// Item numbers of the gift-card items: one sold, and one paid with.
        /// </summary>
        private const int GiftCardSale = 104;
        private const int GiftCardPayment = 105;

        private async Task ClearSale()
        {
            SaleItemsList.Clear();
            Customer = new CustomerModel();
            OnPropertyChanged(nameof(Customer));
            GlobalInfo.SpecialPriceLevel = 0;
            globalFunctions.ResetOfferInfo();
            IsExportInvoice = false;
            FiskalyTransaction = new FiskalyModel();
            openOrderId = 0;
            tbTableNo.Text = "";
            tbInput.Text = "";
            await UpdateTotalPrice();
            await DrawOrders();
        }

        /// <summary>
        /// Pays with the gift card's balance, up to the amount due, as a negative line (isPayment
        /// is true at the only call).
        /// </summary>
        private async Task GaveKortFunktion(string cardNo, bool isPayment)
        {
            var card = await _getData.GiftCardByNumberAsync(cardNo);
            var item = await _getData.ItemByIdentityAsync(GiftCardPayment.ToString());
            if (card == null || card.Amount.ReturnDecimalFromText() <= 0 || card.ExpirationDate < DateTime.Today)
            {
                new MessageBoxCustom("Gavekortet kan ikke bruges: " + cardNo, MessageType.Info, MessageButtons.Ok).ShowDialog();
                return;
            }
            var amount = -Math.Min(card.Amount.ReturnDecimalFromText(), GlobalTotal);
            var line = new SaleLineModel(item) { Comment = cardNo, PriceAsIs = amount.ToString() };
            tbInput.Text = "";
            AddItem(line, 1);
        }

        /// <summary>
        /// A receipt already registered with the Swedish control unit for a sale that stopped is
        /// cancelled there with a refund receipt.
        /// </summary>
        private async Task PosPlusRefund()
        {
            if (_posPlusApi == null || posPlusSaleHeaderId == 0)
                return;
            var refund = await _addData.PosPlusSaleHeaderAsync(DateTime.Now);
            var lines = Dispatcher.Invoke(() => SaleItemsList.ToList());
            var response = await _posPlusApi.PostTransactionAsync(refund.ReceiptNumber, lines, DateTime.Now, true, false, posPlusReceiptNumber);
            await _updateData.PosPlusSaleHeaderResponseAsync(refund.Id, response.Content);
            posPlusSaleHeaderId = 0;
        }

        /// <summary>
        /// A sound for a saved (ok.mp3) or stopped (error.mp3) sale from the program's folder, or
        /// the system's when the file is not there.
        /// </summary>
        private void PlayMp3File(bool ok)
        {
            Dispatcher.Invoke(() =>
            {
                var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ok ? "ok.mp3" : "error.mp3");
                if (File.Exists(file))
                {
                    mediaPlayer.Open(new Uri(file));
                    mediaPlayer.Play();
                }
                else
                {
                    (ok ? SystemSounds.Asterisk : SystemSounds.Hand).Play();
                }
            });
        }

        private void WriteLog(string text)
        {
            globalFunctions.WriteLog(text, null);
        }

        /// <summary>
        /// The cash in the drawer: the start amount and the cash taken since the till opened.
        /// </summary>
        private async Task PengIkassen()
        {
            var report = await _getData.KasseAfstemningTableAsync();
            var opened = await _getData.DailyReportAsync(report.KasserapportId);
            if (opened == null)
                return;
            var money = await _getData.MoneyInBoxAsync(opened.OpenDate, DateTime.Now, GlobalInfo.ComputerId);
            LabelPengIKassen.Text = "I kassen: " + TryParse.NumberFormat(report.StartBelob + money.Kontant);
        }

        #endregion

        #region Printing

        private async void BtnThermalPrinter_Click(object sender, RoutedEventArgs e)
        {
            var last = await _getData.HeaderLastSavedAsync(GlobalInfo.ComputerId);
            if (last != null)
                PrintFunctions.Print80(last.Id.ToString(), SupportedPrint.LastSaved);
        }

        private void BtnPrintA4One_Click(object sender, RoutedEventArgs e)
        {
            PrintFunctions.PrintA4("", SupportedPrint.LastSaved);
        }

        /// <summary>
        /// Mails the last receipt as a PDF invoice to its customer.
        /// </summary>
        private async void BtnEmail_Click(object sender, RoutedEventArgs e)
        {
            var last = await _getData.HeaderLastSavedAsync(GlobalInfo.ComputerId);
            if (last?.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
                await globalFunctions.CreateAndSendEmailPDF(last.Id);
        }

        /// <summary>
        /// The X report: the open day's figures so far, logged as a SAF-T X-report event.
        /// </summary>
        private async void BtnPrintX_Click(object sender, RoutedEventArgs e)
        {
            await _addData.EventXReportAsync();
            await PrintFunctions.Print_Z((await _getData.KasseAfstemningTableAsync()).KasserapportId);
        }

        #endregion

        #region Touch menu, tables and orders

        /// <summary>
        /// One button per shown page of the touch menu, each drawing its item buttons; the
        /// tables and the open orders are drawn with it.
        /// </summary>
        private async Task DrawTouchHeaders()
        {
            TouchHeadersList = await _getData.TouchHeadersAsync();
            GMenu.Children.Clear();
            foreach (var header in TouchHeadersList.Where(x => x.Show))
            {
                var button = TouchButton("th" + header.Id, header.Name, header.Image);
                button.Click += async (sender, e) => await DrawTouchLines(header.Id);
                GMenu.Children.Add(button);
            }
            await DrawTables();
            await DrawOrders();
            cbCustomers.ItemsSource = (await _getData.CustomersAsync()).Select(x => x.Id + "|" + x.Name).ToList();
        }

        /// <summary>
        /// The item buttons of a page, named bt{item id} for btnItem_OnClick.
        /// </summary>
        private async Task DrawTouchLines(int touchHeaderId)
        {
            this.touchHeaderId = touchHeaderId;
            TouchLines.Children.Clear();
            foreach (var touchLine in (await _getData.TouchLinesAsync(touchHeaderId)).Where(x => x.Show != false))
            {
                var button = TouchButton("bt" + touchLine.VareId, touchLine.Name, touchLine.Image);
                button.Click += btnItem_OnClick;
                TouchLines.Children.Add(button);
            }
        }

        private Button TouchButton(string name, string text, byte[] image)
        {
            var size = GlobalInfo.CompanyInfo.TouchButtonSize > 0 ? GlobalInfo.CompanyInfo.TouchButtonSize : 100;
            var content = new StackPanel();
            if (image?.Length > 0)
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(image);
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                content.Children.Add(new Image { Source = bitmap, Height = size / 2 });
            }
            content.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });
            return new Button { Name = name, Content = content, Width = size, Height = size, Margin = new Thickness(2) };
        }

        /// <summary>
        /// One button per table, named bt{table id}; a click picks the table.
        /// </summary>
        private async Task DrawTables()
        {
            ListBoxItems.Children.Clear();
            TableDictionary = new Dictionary<int, string>();
            foreach (var table in await _getData.TablesAsync())
            {
                TableDictionary[table.Id] = table.TableName;
                var button = new Button { Name = "bt" + table.Id, Content = table.TableName, Width = 90, Height = 70, Margin = new Thickness(2) };
                button.Click += (sender, e) => Messenger.Send("ClickOnDistinationTable_" + table.Id);
                ListBoxItems.Children.Add(button);
            }
        }

        private async Task DrawOrders()
        {
            lbOrders.ItemsSource = await _getData.OpenOrdersAsync(GlobalInfo.ComputerId);
        }

        /// <summary>
        /// A table picked with a basket and no table gets the basket added to its order, unless the
        /// basket is that order, opened from the orders list; another order from the list is
        /// completed, as it is now the picked table's. Otherwise
        /// the basket of the current table is parked on it, and the picked table's order opens.
        /// moveBasket is false at the only call.
        /// </summary>
        private async Task TableClick(Button button, bool moveBasket)
        {
            var tableName = TableDictionary[button.Name.Substring(2).ReturnIntFromText()];
            var addBasket = SaleItemsList.Count > 0 && string.IsNullOrEmpty(tbTableNo.Text);
            if (SaleItemsList.Count > 0 && !addBasket)
                await ParkOnTable(tbTableNo.Text);

            var table = await _getData.CustomerByTableNameAsync(tableName);
            var order = (await _getData.OpenOrdersAsync(GlobalInfo.ComputerId)).LastOrDefault(x => table != null && x.CustomerId == table.Id);
            if (addBasket)
            {
                if (order != null && order.Id != openOrderId)
                    foreach (var line in await _getData.ImmediateBilagLinesAsync(order.Id))
                        SaleItemsList.Add(line);
                if (openOrderId > 0 && openOrderId != order?.Id)
                    await _updateData.ImmediateBilagHeader_IsOrderCompletedAsync(openOrderId);
                await ParkOnTable(tableName);
                return;
            }
            if (order != null)
            {
                Messenger.Send(new Dictionary<List<SaleLineModel>, SaleHeaderModel> { { await _getData.ImmediateBilagLinesAsync(order.Id), order } });
                Messenger.Send("StartTransAction");
            }
            tbTableNo.Text = tableName;
            Messenger.Send(nameof(TabItemSale));
        }

        /// <summary>
        /// The basket replaces the table's stored order, goes to the kitchen printer as the
        /// company says, and the screen is cleared for the next customer.
        /// </summary>
        private async Task ParkOnTable(string tableName)
        {
            await dbconnection.SaveTableOrder(tableName, new List<SaleLineModel>(), "");
            var orderId = await dbconnection.SaveTableOrder(tableName, SaleItemsList.ToList(), "Bord " + tableName);
            if (orderId > 0 && GlobalInfo.CompanyInfo.AutoPrintKitchen)
                PrintFunctions.Print80Kitchen(orderId.ToString(), SupportedPrint.Order);
            await ClearSale();
        }

        private async void BtnSaveAll_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(tbTableNo.Text))
            {
                SaleTabControl.SelectedValue = TabItemOrder;
                return;
            }
            await ParkOnTable(tbTableNo.Text);
        }

        /// <summary>
        /// An open order from the list is taken into the basket, to be completed as a sale; it is
        /// no table's order, so the table number is cleared.
        /// </summary>
        private async void LbOrders_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!(lbOrders.SelectedItem is SaleHeaderModel order))
                return;
            Messenger.Send(new Dictionary<List<SaleLineModel>, SaleHeaderModel> { { await _getData.ImmediateBilagLinesAsync(order.Id), order } });
            openOrderId = order.Id;
            tbTableNo.Text = "";
            Messenger.Send("StartTransAction");
            Messenger.Send(nameof(TabItemSale));
        }

        /// <summary>
        /// The width of the basket column as the cashier left it, kept as its ratio to the touch
        /// menu's width.
        /// </summary>
        private void SetGridWidthFromProperties()
        {
            var grid = (Grid)mainGridSplitter.Parent;
            if (Properties.Settings.Default.SaleGridWidth > 0)
            {
                grid.ColumnDefinitions[0].Width = new GridLength(Properties.Settings.Default.SaleGridWidth, GridUnitType.Star);
                grid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
            }
            mainGridSplitter.DragCompleted += (sender, e) =>
            {
                Properties.Settings.Default.SaleGridWidth = grid.ColumnDefinitions[0].ActualWidth / grid.ColumnDefinitions[2].ActualWidth;
                Properties.Settings.Default.Save();
            };
        }

        #endregion

        #region Card terminals

        /// <summary>
        /// The P400 approved the payment: its receipts are printed and the sale saved with the
        /// customer's receipt text.
        /// </summary>
        private void GetVerifoneP400TransactionResult(TransactionResult result)
        {
            if (!terminalPaymentStarted)
                return;
            terminalPaymentStarted = false;
            Dispatcher.Invoke(async () =>
            {
                verifoneDialogBox.DialogHost.IsOpen = false;
                PrintFunctions.TerminalPrint(result, null, null);
                var receipt = string.Join(Environment.NewLine, result.Receipts.Select(x => x.Content?.Text?.PlainText));
                await SaveInvoice(false, receipt, "", "");
            });
        }

        /// <summary>
        /// The P400 did not take the payment: its receipts are printed and the sale stopped.
        /// </summary>
        private void GetVerifoneP400TransactionFailureResult(TransactionFailureResult result)
        {
            if (!terminalPaymentStarted)
                return;
            terminalPaymentStarted = false;
            Dispatcher.Invoke(() =>
            {
                PrintFunctions.TerminalPrint(null, result, null);
                StopSale();
            });
        }

        private void GetVerifoneP400DisplayRequest(DisplayRequestData request)
        {
            Dispatcher.Invoke(() => verifoneDialogBox.tbTerminalDisplayMessage.Text = request.Content?.Text?.PlainText ?? "");
        }

        /// <summary>
        /// PointWare's answer to a Yomani payment: approved saves the sale, anything else stops
        /// it. The answer is taken once, when its Result line is there, and only while a payment
        /// this screen started waits for it.
        /// </summary>
        private void OnYomaniAnswerChanged(object sender, FileSystemEventArgs e)
        {
            string result;
            lock (pointWare)
            {
                if (!terminalPaymentStarted || !File.Exists(GlobalInfo.VeriFoneSvarFile))
                    return;
                result = pointWare.ReadResult();
                if (result == "")
                    return;
                File.Delete(GlobalInfo.VeriFoneSvarFile);
                terminalPaymentStarted = false;
            }
            Dispatcher.Invoke(async () =>
            {
                if (result == "OK")
                    await SaveInvoice(false, "", "", "");
                else
                {
                    new MessageBoxCustom(result, MessageType.Error, MessageButtons.Ok).ShowDialog();
                    StopSale();
                }
            });
        }

        /// <summary>
        /// A Yomani or P400 payment this screen started waits for the terminal's answer.
        /// </summary>
        private bool terminalPaymentStarted;

        private FileSystemWatcher yomaniWatcher;

        /// <summary>
        /// The screen is no longer shown: it takes no more messages or terminal answers, and the
        /// next sale screen registers for starting open orders' transactions.
        /// </summary>
        public void Leave()
        {
            Messenger.Unregister(this);
            isRegistered = false;
            yomaniWatcher?.Dispose();
        }

        #endregion
    }
}
