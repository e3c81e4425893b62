/*
 * Handles the payment stage of a sale in SaleView. The cash and card buttons move the amount typed
 * in tbInput into textBoxKontant or textBoxDankort and work out the change shown in LabTilbagB,
 * and BtnSaleEnable then decides whether btnSale can be pressed. BtnSale_Click hands an integrated
 * card or mobile payment to a terminal or to MobilePayApi, and in all other cases calls
 * SaveInvoice directly. A second group keeps the Fiskaly transaction held in FiskalyTransaction:
 * it starts on the first item or when an order opens, is updated while a table order grows, is
 * ended with the paid totals, and can be cancelled from a stored header. Declined or failed
 * electronic payments go through StopSale, which closes the payment dialogs and awaits
 * PosPlusRefund.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Ixbenix.FlatPayApi;
using Ixbenix.Common;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Ixbenix.Models.Fiskaly;
using Ixbenix.Models.Mobilepay.Request;
using Ixbenix.Models.Mobilepay.Response;
using Ixbenix.Services.MobilePay;
using Verifone.Vim.Api.Common;
using FiskalyProcessDataStandardV1ReceiptReceipt_type = Ixbenix.Fiskaly.ProcessDataStandardV1ReceiptReceipt_type;
using Forms = System.Windows.Forms;
using Ixbenix.Fiskaly;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for SaleView.xaml
    /// </summary>
    public partial class SaleView
    {
        #region Kontant

        /// <summary>
        /// Books the cash part of the payment. An empty tbInput means the whole GlobalTotal is paid
        /// in cash. Otherwise the typed amount is rounded with Afrunding, and what is still owed is
        /// written back into tbInput, or the overpayment is shown as change. The button does
        /// nothing when the total is zero or the sale has no items.
        /// </summary>
        private void BtKontant_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalTotal == 0)
            {
                return;
            }
            if (SaleItemsList.Count == 0)
            {
                return;
            }

            // Choosing cash clears any card amount and PaymentId picked earlier, so a later
            // BtnSale_Click takes the plain SaveInvoice path unless the card button is pressed
            // again.
            textBoxKontant.Text = "0";
            textBoxDankort.Text = "0";
            LabTilbagB.Text = "0";
            PaymentId = 0;

            if (tbInput.Text == "" && GlobalTotal != 0)
            {
                textBoxKontant.Text = globalFunctions.ShowAmount(GlobalTotal, true);
                BtnSaleEnable();

                return;
            }

            var afrundetKontantFromInput = globalFunctions.Afrunding(tbInput.Text.Return2DecimalFromText());
            textBoxKontant.Text = globalFunctions.ShowAmount(afrundetKontantFromInput, false);
            // Example: GlobalTotal 100 and a rounded input of 60 leaves 40 in tbInput for the next
            // payment button. A rounded input of 150 gives -50, so tbInput is cleared and
            // LabTilbagB shows 50.
            var total = GlobalTotal - afrundetKontantFromInput;

            if (total > 0)
            {
                tbInput.Text = globalFunctions.ShowAmount(total, false);
            }
            else if (total == 0)
            {
                tbInput.Text = "";
                LabTilbagB.Text = "0";
            }

            // Kept as a separate if, but only one of the three sign cases can match, so at most
            // one branch runs.
            if (total < 0)
            {
                tbInput.Text = "";
                LabTilbagB.Text = globalFunctions.ShowAmount(total * -1, true);
            }

            BtnSaleEnable();
        }

        /// <summary>
        /// Enables btnSale when the credit, cash and card boxes together cover the amount due. If
        /// any credit or card amount is present, the exact GlobalTotal is due. A cash-only payment
        /// is compared with Afrunding(GlobalTotal) instead, so a rounded cash sum can match it.
        /// </summary>
        private void BtnSaleEnable()
        {

            var totalInput = tbKreditTotal.Text.Return2DecimalFromText() +
                             textBoxKontant.Text.Return2DecimalFromText() +
                             textBoxDankort.Text.Return2DecimalFromText();


            decimal totalToPay = 0;

            if (tbKreditTotal.Text.Return2DecimalFromText() > 0 || textBoxDankort.Text.Return2DecimalFromText() > 0)
            {
                totalToPay = GlobalTotal;
            }
            else
            {
                totalToPay = globalFunctions.Afrunding(GlobalTotal);
            }

            // Whenever the sum is positive, the second clause is already covered by the first. It
            // only adds the case of an equal negative sum, e.g. GlobalTotal -50 paid with -50 in
            // textBoxKontant, where the first clause fails because totalInput is not above zero.
            btnSale.IsEnabled = (totalInput > 0 && totalInput >= totalToPay && GlobalTotal != 0) ||
                                (totalInput != 0 && totalInput == totalToPay && GlobalTotal != 0);
            // A sale that has items but a zero amount due can always be completed, and
            // btnKontantOneOne is turned off for it.
            if (SaleItemsList.Any() && totalToPay == 0)
            {
                btnKontantOneOne.IsEnabled = false;
                btnSale.IsEnabled = true;
            }
        }

        #endregion

        #region Dankort

        /// <summary>
        /// Picks a payment method and moves tbInput's amount into textBoxDankort. With several
        /// active payments a PaymentWindow chooses one, and cancelling it aborts the click. With
        /// exactly one, that one is used. With none, PaymentId stays 0, so BtnSale_Click saves
        /// without a terminal.
        /// </summary>
        private async void BtnDankort_Click(object sender, RoutedEventArgs e)
        {
            if (SaleItemsList.Count == 0)
            {
                return;
            }

            PaymentId = 0;
            textBoxDankort.Text = "0";
            LabTilbagB.Text = "0";
            if (GlobalInfo.ActivePayments.Count > 1)
            {
                PaymentWindow paymentWindow = new PaymentWindow(false);
                if (paymentWindow.ShowDialog() != true)
                {
                    return;
                }

                // A chosen payment that is not revenue is handled as a gift card through
                // GaveKortFunktion instead of a card payment. Only one is allowed per invoice,
                // which is checked by looking for the GiftCardPayment item number in
                // SaleItemsList.
                if (GlobalInfo.ActivePayments.Any(
                        x => x.IsRevenue == false && x.Id == paymentWindow.PaymentResult.Id) == true)
                {
                    if (SaleItemsList.Any(X => X.ItemNumber == GiftCardPayment))
                    {
                        MessageBoxCustom messageBoxCustom = new MessageBoxCustom(
                            "Only one Gift card can be used in each invoice.", MessageType.Error);
                        messageBoxCustom.ShowDialog();
                        return;
                    }

                    await GaveKortFunktion(paymentWindow.PaymentResult.GiftCardNo, true);
                    return;
                }

                TextBlockDankort.Text = paymentWindow.PaymentResult.Name;
                PaymentId = paymentWindow.PaymentResult.Id;
            }
            else if (GlobalInfo.ActivePayments.Count == 1)
            {
                TextBlockDankort.Text = GlobalInfo.ActivePayments.FirstOrDefault().Name;
                PaymentId = GlobalInfo.ActivePayments.FirstOrDefault().Id;
            }

            // An empty input puts the whole total on the card and zeroes the cash box.
            if (tbInput.Text == "" && GlobalTotal != 0)
            {
                textBoxKontant.Text = "0";
                textBoxDankort.Text = globalFunctions.ShowAmount(GlobalTotal, false);
                BtnSaleEnable();
                return;
            }

            // if sum of cash and card are less than the global total
            if (tbInput.Text.Return2DecimalFromText() + textBoxKontant.Text.Return2DecimalFromText() < GlobalTotal)
            {
                // A shortfall shows message m5 and returns, so textBoxDankort stays at the 0 set
                // above and btnSale is not re-evaluated.
                var message = messageName["m5"] ?? "";
                var messageBoxCustom = new MessageBoxCustom(message, MessageType.Info, MessageButtons.Ok);
                messageBoxCustom.ShowDialog();
                return;
            }

            decimal total = 0;
            textBoxDankort.Text = tbInput.Text;

            if (textBoxDankort.Text.ReturnDecimalFromText() == 0)
            {
                // if there is no cash or No Kort input text box
                total = textBoxKontant.Text.ReturnDecimalFromText() - globalFunctions.AfrundingTilbagBetaling(GlobalTotal);
            }
            else
            {
                // if there is cash or card input text box
                total = globalFunctions.AfrundingTilbagBetaling(-GlobalTotal + textBoxKontant.Text.ReturnDecimalFromText() +
                                                   (textBoxDankort.Text.ReturnDecimalFromText()));
            }

            // Example: GlobalTotal 100, cash 0 and card 120 gives AfrundingTilbagBetaling(20). If
            // that returns 20, LabTilbagB shows 20 as change. A negative result shows m5 but still
            // keeps the card amount.
            if (total == 0)
            {
                LabTilbagB.Text = "0";
            }

            if (total > 0)
            {
                LabTilbagB.Text = globalFunctions.ShowAmount(total, false);
            }
            else if (total < 0)
            {
                var message = messageName["m5"] ?? "";
                var messageBoxCustom = new MessageBoxCustom(message, MessageType.Info, MessageButtons.Ok);
                messageBoxCustom.ShowDialog();
            }

            // Re-formats the card amount and clears tbInput, so the next payment button starts
            // again from an empty input.
            textBoxDankort.Text = globalFunctions.ShowAmount(textBoxDankort.Text.Return2DecimalFromText(), false);
            tbInput.Text = "";
            BtnSaleEnable();
        }

        /// <summary>
        /// Starts a pointWare terminal transaction for the amount in minor units. Example: 123.45
        /// becomes "12345", and 1.239 is truncated to "123". Negative amounts are sent as their
        /// magnitude, so only transactionType tells a sale from a return. Nothing starts unless
        /// textBoxDankort is non-zero. terminalPaymentStarted is set only after StartTransaction
        /// returns without throwing. Errors are shown, not rethrown.
        /// </summary>
        private void CallDankort(string transactionType, decimal amount)
        {
            try
            {
                if (amount < 0)
                {
                    amount = amount * -1;
                }

                string amountInMinorUnits = ((int)(amount * 100)).ToString();

                if (textBoxDankort.Text.Return2DecimalFromText() != 0)
                {
                    pointWare.StartTransaction(transactionType, amountInMinorUnits);
                    terminalPaymentStarted = true;
                }
            }
            catch (Exception e)
            {
                MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                messageBoxCustom.ShowDialog();
            }
        }

        #endregion

        #region Fiskaly Process

        /// <summary>
        /// Ends a Fiskaly transaction with the payment split taken from the screen and returns
        /// whether FiskalyAPI reported no errors. On a computer without a TSS it does nothing and
        /// returns true. Because it reads the input boxes, calling it before or after they are
        /// reset changes the amounts it reports.
        /// </summary>
        private async Task<bool> FiskalyEndTransactionAsync(TxState txState,
            FiskalyProcessDataStandardV1ReceiptReceipt_type receiptType, string transactionId)
        {
            if (GlobalInfo.IsTssComputer)
            {
                if (string.IsNullOrEmpty(transactionId))
                {
                    MessageBoxCustom messageBoxCustom =
                        new MessageBoxCustom($"Fisklay error: transactionId is empty", MessageType.Error);
                    messageBoxCustom.ShowDialog();
                }

                // Cash is the net amount kept, i.e. the cash box minus the change. Card includes
                // credit. Example: cash 200, change 50, card 80 and credit 20 reports 150 cash and
                // 100 card.
                decimal cashInInput = textBoxKontant.Text.Return2DecimalFromText() -
                                      LabTilbagB.Text.Return2DecimalFromText();
                decimal cardInput = textBoxDankort.Text.Return2DecimalFromText() +
                                    tbKreditTotal.Text.Return2DecimalFromText();

                // When nothing was entered in either box, the tax-inclusive sum of all items is
                // reported as cash.
                if (cashInInput == 0 && cardInput == 0)
                {
                    cashInInput = SaleItemsList.Sum(x => x.TotalPriceWithTax);
                }

                var errors = await FiskalyAPI.EndTransactionAsync(SaleItemsList.ToList(), cashInInput, cardInput,
                    txState, receiptType, IsExportInvoice, transactionId);

                if (!string.IsNullOrWhiteSpace(errors))
                {
                    MessageBoxCustom messageBoxCustom =
                        new MessageBoxCustom($"Fisklay error: {Environment.NewLine}{errors}", MessageType.Error);
                    messageBoxCustom.ShowDialog();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Links the current Fiskaly transaction id to invoiceNo through _updateData, then replaces
        /// FiskalyTransaction with a fresh model so the next sale starts its own transaction. If
        /// the update throws, the error is shown and the old transaction is kept. Nothing happens
        /// when no id is held.
        /// </summary>
        private async Task FiskalyUpdateHeaderId(int invoiceNo)
        {
            if (GlobalInfo.IsTssComputer && !string.IsNullOrWhiteSpace(FiskalyTransaction.TransactionId))
            {
                try
                {
                    await _updateData.FiskalySaleHeaderIdAsync(GlobalInfo.ComputerId,
                        invoiceNo, FiskalyTransaction.TransactionId);
                    FiskalyTransaction = new FiskalyModel();
                }
                catch (Exception e)
                {
                    MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                    messageBoxCustom.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Loads the stored Fiskaly sale header for this ComputerId and cancels its transaction. A
        /// missing header gives a null id, which the overload treats as nothing to cancel.
        /// </summary>
        private async Task FiskalyCancelOldTransaction()
        {
            if (GlobalInfo.IsTssComputer)
            {
                try
                {
                    var saleHeader = await _getData.FiskalySaleHeaderAsync(GlobalInfo.ComputerId);
                    await FiskalyCancelOldTransaction(saleHeader?.TransactionId);
                }
                catch (Exception e)
                {
                    MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                    messageBoxCustom.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Ends the given transaction as CANCELLED with a CANCELLATION receipt, then clears
        /// FiskalyTransaction. The boolean result of FiskalyEndTransactionAsync is not checked
        /// here, so the model is reset whenever that call returns. Only an exception leaves it in
        /// place.
        /// </summary>
        private async Task FiskalyCancelOldTransaction(string transActionId)
        {
            if (GlobalInfo.IsTssComputer)
            {
                if (string.IsNullOrEmpty(transActionId))
                {
                    // no need to cancel
                    return;
                }

                try
                {
                    await FiskalyEndTransactionAsync(TxState.CANCELLED,
                        FiskalyProcessDataStandardV1ReceiptReceipt_type.CANCELLATION, transActionId);
                    FiskalyTransaction = new FiskalyModel();
                }
                catch (Exception e)
                {
                    MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                    messageBoxCustom.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Starts a RECEIPT transaction only when none is held, so reopening an order that already
        /// has an id keeps that id.
        /// </summary>
        private async Task StartTransactionOnOpenOrder()
        {
            string transactionId = string.Empty;

            if (GlobalInfo.IsTssComputer && string.IsNullOrEmpty(FiskalyTransaction.TransactionId))
            {
                transactionId =
                    await FiskalyAPI.StartTransactionAsync(FiskalyProcessDataStandardV1ReceiptReceipt_type.RECEIPT);
                FiskalyTransaction.TransactionId = transactionId;
                FiskalyTransaction.Receipt_type =
                    FiskalyProcessDataStandardV1ReceiptReceipt_type.RECEIPT;
            }
        }

        /// <summary>
        /// Starts a Fiskaly transaction for a sale's first item. It must run before that item goes
        /// into SaleItemsList, since a non-empty list makes it return true without starting
        /// anything. The receipt type is ORDER when tbTableNo matches a table in TableDictionary,
        /// and RECEIPT otherwise. It returns false only when the API gave a blank id.
        /// </summary>
        private async Task<bool> StartTransactionOnAddItem()
        {
            if (!GlobalInfo.IsTssComputer)
            {
                return true;
            }

            if (SaleItemsList.Count > 0)
            {
                return true;
            }

            string transactionId = string.Empty;
            var receiptType = TableDictionary.ContainsValue(tbTableNo.Text)
                ? FiskalyProcessDataStandardV1ReceiptReceipt_type.ORDER
                : FiskalyProcessDataStandardV1ReceiptReceipt_type.RECEIPT;
            transactionId = await FiskalyAPI.StartTransactionAsync(receiptType);
            FiskalyTransaction.TransactionId = transactionId;
            FiskalyTransaction.Receipt_type = receiptType;
            return !string.IsNullOrWhiteSpace(transactionId);
        }

        /// <summary>
        /// For a table order that already has items, re-sends the held transaction as ACTIVE with
        /// the stored receipt type and the current items. Receipts without a table, empty sales and
        /// non-TSS computers return true without calling the API.
        /// </summary>
        private async Task<bool> UpdateOrderTransactionOnAddItem()
        {
            if (!GlobalInfo.IsTssComputer)
            {
                return true;
            }

            if (SaleItemsList.Count == 0)
            {
                return true;
            }


            if (!TableDictionary.ContainsValue(tbTableNo.Text))
            {
                // No order register
                return true;
            }

            return await FiskalyEndTransactionAsync(TxState.ACTIVE, FiskalyTransaction.Receipt_type,
                FiskalyTransaction.TransactionId);
        }

        #endregion

        #region Save invoice

        /// <summary>
        /// Completes the sale. After SaleValidation passes and the LED display is updated,
        /// PaymentId decides the route. An integrated MobilePay or card payment with a non-zero
        /// card amount and an internal payment entry is handed to its payment method, and this
        /// method returns without saving. PayWithMobilePayQr, PayWithMobilePayWebRedirect and
        /// PayWithFlatpay save after approval, while CallDankort and PayWithVerifoneP400 only start
        /// the terminal. Every other case calls SaveInvoice at the end.
        /// </summary>
        private async void BtnSale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                tbInput.Focus();


                if (false == await SaleValidation())
                {
                    return;
                }

                if (GlobalInfo.CompanyInfo.SerialPortOfLED.StartsWith("COM"))
                {
                    ledDisplay.writeTextToLedDisplay("(Total)", tbTotalIkkeAfrund.Text,
                        LabelTotalBelob.Text);
                }

                // Only the magnitude is sent to terminals, so a negative total takes the same
                // routes as a positive one.
                decimal amount = textBoxDankort.Text.Return2DecimalFromText();
                if (amount < 0)
                {
                    amount = amount * -1;
                }

                switch (this.PaymentId)
                {
                    case (int)SupportedPayments.MobilePayDenmark:
                    case (int)SupportedPayments.MobilePayWeb:
                    case (int)SupportedPayments.MobilePaySweden:
                        if (amount != 0 && GlobalInfo.CompanyInfo.IsMobilePayIntegrated)
                        {
                            // A PaymentId missing from ActivePayments counts as not internal,
                            // breaks out of the switch and is saved without a terminal.
                            if (GlobalInfo.ActivePayments.FirstOrDefault(x => x.Id == PaymentId)?.IsInternalPayment ??
                                false)
                            {
                                if (PaymentId == (int)SupportedPayments.MobilePayDenmark || PaymentId == (int)SupportedPayments.MobilePaySweden)
                                {
                                    await PayWithMobilePayQr(amount);
                                }
                                else if(PaymentId == (int)SupportedPayments.MobilePayWeb)
                                {
                                    await PayWithMobilePayWebRedirect(amount);
                                }

                                return;
                            }
                        }

                        break;
                    case (int)SupportedPayments.DankortDenmark:
                    case (int)SupportedPayments.DankortGermany:
                    case (int)SupportedPayments.DankortFinland:
                    case (int)SupportedPayments.DankortSweden:
                        if (amount != 0 && GlobalInfo.CompanyInfo.IsDankortIntegrated)
                        {
                            if (GlobalInfo.ActivePayments.FirstOrDefault(x => x.Id == PaymentId)?.IsInternalPayment ??
                                false)
                            {
                                if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.Verifone_VX820_Yomani)
                                {
                                    CallDankort(GlobalInfo.CompanyInfo.DanType,
                                        textBoxDankort.Text.Return2DecimalFromText());
                                }
                                else if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VerifoneP400)
                                {
                                    PayWithVerifoneP400(amount);
                                }
                                else if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.FlatPay)
                                {
                                    await PayWithFlatpay(amount);
                                }
                                else if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VexelPay)
                                {
                                    await PayWithVexelPay(amount);
                                }

                                // This return also happens when TerminalId matches none of the
                                // four listed terminals, in which case no payment starts and no
                                // invoice is saved here.
                                return;
                            }
                        }

                        break;
                }


                await SaveInvoice(false, "", "", "");
            }
            catch (Exception ex)
            {
                MessageBoxCustom messageBoxCustom = new MessageBoxCustom(ex.Message, MessageType.Error);
                messageBoxCustom.ShowDialog();
            }
        }

        /// <summary>
        /// Takes a MobilePay payment by QR code. It opens MobilePayQRView, and also
        /// mobilePayDialogBox when more than one screen is attached. It then posts a QR payment,
        /// shows the returned page and awaits the status for the reference. If the state is
        /// AUTHORIZED, it captures the same amount and saves the invoice with the reference and
        /// idempotency key. Every other outcome calls StopSale.
        /// </summary>
        private async Task PayWithMobilePayQr(decimal amount)
        {
          
            string reference;
            string idempotencyKey;
            try
            {
                // The reference and the idempotency key share one ticks value, so both name the
                // same attempt. The reference also carries the CVR.
                var ticks = System.DateTime.Now.Ticks;
                reference = $"{GlobalInfo.EvmeBexPosName}-" +
                            $"{GlobalInfo.CompanyInfo.CVR}-" +
                            $"{GlobalInfo.ComputerId}-" +
                            $"{ticks}";
                idempotencyKey = $"{GlobalInfo.EvmeBexPosName}-" +
                                 $"{GlobalInfo.ComputerId}-" +
                                 $"{ticks}";


                // Dispatcher.Invoke runs the window work on the UI thread that owns these WPF
                // controls.
                this.Dispatcher.Invoke(() =>
                {
                    mobilePayQRView = new Ixbenix.View.Terminals.MobilePayQRView();
                    mobilePayQRView.amount.Text = textBoxDankort.Text;
                    mobilePayQRView.Reference = reference;
                    mobilePayQRView.IdempotencyKey = idempotencyKey;
                    mobilePayQRView.Show();
                    if (Forms.Screen.AllScreens.Length > 1)
                    {
                        mobilePayDialogBox.DialogHost.IsOpen = true;
                        mobilePayDialogBox.Reference = reference;
                        mobilePayDialogBox.IdempotencyKey = idempotencyKey;
                        mobilePayDialogBox.amount.Text = textBoxDankort.Text;
                    }
                });
                var api = new MobilePayApi();

                // The amount is sent in minor units with truncation, e.g. 12.345 becomes 1234.
                // captureModel carries only that same amount.
                var paymentRequestModel = new MP_PaymentRequestModel(
                    new Amount(GlobalInfo.CompanyInfo.CountryCurrency
                               ?? "", (int)(amount * 100)),
                    new PaymentMethod("WALLET"),
                    reference ?? "",
                    "https://developer.vippsmobilepay.com/docs/example-pages/result-page",
                    "QR",
                    new QrConfig("IMAGE/SVG+XML", 1024)
                );

                   
                var captureModel = new MP_PaymentRequestModel(
                    new Amount(GlobalInfo.CompanyInfo.CountryCurrency ?? "",
                        (int)(amount * 100))
                );


                var responseModel = await api.PostPaymentQRAsync(idempotencyKey, paymentRequestModel);

                // A blank redirectUrl means no payment page was returned, so the sale is stopped
                // without checking the status.
                if (!string.IsNullOrWhiteSpace(responseModel.redirectUrl))
                {
                    mobilePayQRView.NavigateToQrPage(responseModel.redirectUrl);

                    var paymentStatus = await api.GetPaymentStatusAsync(reference);
                    if (paymentStatus.state == "AUTHORIZED")
                    {
                        var httpStatusCode = await api.PostPaymentCaptureAsync(idempotencyKey, reference, captureModel);
                        // Only an HTTP 200 from the capture counts as paid. Any other code stops
                        // the sale after the payment was authorized.
                        if (httpStatusCode == 200)
                        {
                            await SaveInvoice(false, reference, idempotencyKey, "");
                        }
                        else
                        {
                            StopSale();
                        }
                    }
                    else
                    {
                        StopSale();
                    }

                    // Runs after both the saved and the stopped outcome, closing the QR view and
                    // the second-screen dialog.
                    this.Dispatcher.Invoke(() =>
                    {
                        mobilePayDialogBox.DialogHost.IsOpen = false;
                        mobilePayQRView.Close();
                    });
                }
                else
                {
                    StopSale();
                }
            }
            catch (Exception e)
            {
                this.Dispatcher.Invoke(() =>
                {
                    mobilePayDialogBox.DialogHost.IsOpen = false;
                    // Closes the QR view only if LinqUpdates.IsWindowOpen reports one, so an
                    // exception raised before the view opened does not fail again here.
                    if (LinqUpdates.IsWindowOpen(out mobilePayQRView))
                    {
                        mobilePayQRView.Close();
                    }
                });
                MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                messageBoxCustom.ShowDialog();
            }
        }

        /// <summary>
        /// Same flow as PayWithMobilePayQr, but it requests WEB_REDIRECT and shows the page inside
        /// mobilePayWebRedirectDialogBox, awaiting NavigateToQrPage before the status is read.
        /// Cleanup on every path closes both dialog boxes and resets the redirect page.
        /// </summary>
        private async Task PayWithMobilePayWebRedirect(decimal amount)
        {
          
            string reference;
            string idempotencyKey;
            try
            {
                var ticks = System.DateTime.Now.Ticks;
                reference = $"{GlobalInfo.EvmeBexPosName}-" +
                            $"{GlobalInfo.CompanyInfo.CVR}-" +
                            $"{GlobalInfo.ComputerId}-" +
                            $"{ticks}";
                idempotencyKey = $"{GlobalInfo.EvmeBexPosName}-" +
                                 $"{GlobalInfo.ComputerId}-" +
                                 $"{ticks}";

                this.Dispatcher.Invoke(() =>
                {

                    mobilePayWebRedirectDialogBox.DialogHost.IsOpen = true;
                    mobilePayWebRedirectDialogBox.Reference = reference;
                    mobilePayWebRedirectDialogBox.IdempotencyKey = idempotencyKey;
                    mobilePayWebRedirectDialogBox.amount.Text = textBoxDankort.Text;

                });

                var api = new MobilePayApi();

                var paymentRequestModel = new MP_PaymentRequestModel
                (
                    new Amount(GlobalInfo.CompanyInfo.CountryCurrency ?? "",
                        (int)(amount * 100)),
                    new PaymentMethod("WALLET"),
                    reference,
                    "https://developer.vippsmobilepay.com/docs/example-pages/result-page",
                    "WEB_REDIRECT",
                    new QrConfig("IMAGE/SVG+XML", 1024)
                );

                var captureModel = new MP_PaymentRequestModel
                (
                    new Amount(GlobalInfo.CompanyInfo.CountryCurrency ?? "",
                        (int)(amount * 100))
                );
         

                var responseModel = await api.PostPaymentQRAsync(idempotencyKey, paymentRequestModel);

                if (!string.IsNullOrWhiteSpace(responseModel.redirectUrl))
                {
                    await mobilePayWebRedirectDialogBox.NavigateToQrPage(responseModel.redirectUrl);

                    var paymentStatus = await api.GetPaymentStatusAsync(reference);
                    if (paymentStatus.state == "AUTHORIZED")
                    {
                        var httpStatusCode = await api.PostPaymentCaptureAsync(idempotencyKey, reference, captureModel);
                        if (httpStatusCode == 200)
                        {
                            await SaveInvoice(false, reference, idempotencyKey, "");
                        }
                        else
                        {
                            StopSale();
                        }
                    }
                    else
                    {
                        StopSale();
                    }

                    this.Dispatcher.Invoke(() =>
                    {
                        mobilePayDialogBox.DialogHost.IsOpen = false;
                        mobilePayWebRedirectDialogBox.DialogHost.IsOpen = false;
                        mobilePayWebRedirectDialogBox.ResetPage();
                    });
                }
                else
                {
                    StopSale();
                }
            }
            catch (Exception e)
            {
                this.Dispatcher.Invoke(() =>
                {
                    mobilePayDialogBox.DialogHost.IsOpen = false;
                    mobilePayWebRedirectDialogBox.DialogHost.IsOpen = false;
                    mobilePayWebRedirectDialogBox.ResetPage();
                });
                MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                messageBoxCustom.ShowDialog();
            }
        }

        /// <summary>
        /// Takes a card payment through FlatPayConnectApiClient. A new client and request are
        /// stored in fields on each call. The amount is sent in minor units with type SALE and a
        /// new GUID as reference. An approved response saves the invoice with the serialized
        /// response, CardScheme and Uti. A null or unapproved response, or an exception, calls
        /// StopSale, which also closes flatpayDialogBox.
        /// </summary>
        private async Task PayWithFlatpay(decimal amount)
        {
            try
            {
                flatPayConnectApiClient = new FlatPayConnectApiClient();
                flatPayConnectTransactionRequestModel = new FlatPayConnectTransactionRequestModel();

                this.Dispatcher.Invoke(() =>
                {
                    flatpayDialogBox.DialogHost.IsOpen = true;
                });

                flatPayConnectTransactionRequestModel.amount =
                    (int)(amount * 100);

                flatPayConnectTransactionRequestModel.transactionType = "SALE";
                flatPayConnectTransactionRequestModel.reference = $"{Guid.NewGuid()}";

                FlatPayConnectTransactionResponseModel responseModel =
                    await flatPayConnectApiClient.PostTransactionAsync(flatPayConnectTransactionRequestModel);

                if (responseModel !=null && responseModel.TransApproved)
                {
                    await SaveInvoice(false, JsonConvert.SerializeObject(responseModel),
                        responseModel.CardScheme, responseModel.Uti);
                }
                else
                {
                    StopSale();
                }

                this.Dispatcher.Invoke(() =>
                {
                    flatpayDialogBox.DialogHost.IsOpen = false;
                });
            }
            catch (Exception e)
            {
                MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                messageBoxCustom.ShowDialog();
                StopSale();
            }
        }

        /// <summary>
        /// Starts a purchase on the Verifone P400 and does not wait for its outcome.
        /// CountryCurrency must be the name of a CurrencyType member for Enum.Parse to succeed.
        /// Unlike the other terminals the amount is passed as a decimal, not minor units.
        /// terminalPaymentStarted is set before the parameters are sent through Messenger, and then
        /// verifoneDialogBox opens with a blank message line.
        /// </summary>
        private void PayWithVerifoneP400(decimal amount)
        {
            try
            {
                var currencyType =
                    (CurrencyType)Enum.Parse(typeof(CurrencyType), GlobalInfo.CompanyInfo.CountryCurrency);

                var tokenReq = new Verifone.Vim.Api.Common.Token.TokenRequest.Builder()
                    .Type(Verifone.Vim.Api.Common.Token.TokenType.PAN_EXPIRY).Build();

                var purchaseParameters = new Verifone.Vim.Api.Parameters.TransactionParameters
                        .PurchaseBuilder()
                    .EcrId(GlobalInfo.EcrId)
                    .ForceOffline(false)
                    .EcrTransactionId(new TransactionId(GlobalInfo.EcrId, DateTime.Now))
                    .Amount(amount)
                    .Currency(currencyType)
                    .AddTokenRequest(tokenReq)
                    .Build();

                terminalPaymentStarted = true;
                Messenger.Send<Verifone.Vim.Api.Parameters.TransactionParameters>(purchaseParameters);

                this.Dispatcher.Invoke(() =>
                {
                    verifoneDialogBox.tbTerminalDisplayMessage.Text = string.Empty;
                    verifoneDialogBox.DialogHost.IsOpen = true;
                });
            }
            catch (Exception e)
            {
                MessageBoxCustom messageBoxCustom = new MessageBoxCustom(e.Message, MessageType.Error);
                messageBoxCustom.ShowDialog();
            }
        }

        #endregion

        /// <summary>
        /// Writes one semicolon-separated log line made of the current time, the message and the
        /// JSON of details.
        /// </summary>
        private void LogTransactionError(string message, object details)
        {
            WriteLog($"{DateTime.Now};{message};{JsonConvert.SerializeObject(details)}");
        }

        /// <summary>
        /// Cancels an electronic payment on the UI. It closes the QR view, swallowing any exception
        /// from Close so it works whether or not the view exists, opens the error dialog, closes
        /// every terminal dialog and resets the web-redirect page. Then it awaits PosPlusRefund. As
        /// an async void method, its callers continue before that refund finishes.
        /// </summary>
        private async void StopSale()
        {
            PlayMp3File(false);
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    mobilePayQRView.Close();
                }
                catch (Exception)
                {
                }

                errorDialogBox.DialogHost.IsOpen = true;
                flatpayDialogBox.DialogHost.IsOpen = false;
                verifoneDialogBox.DialogHost.IsOpen = false;
                mobilePayDialogBox.DialogHost.IsOpen = false;
                vexelPayDialogBox.DialogHost.IsOpen = false;

                mobilePayWebRedirectDialogBox.ResetPage();
                mobilePayWebRedirectDialogBox.DialogHost.IsOpen = false;
            });

            await PosPlusRefund();
        }
    }
}
