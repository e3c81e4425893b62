/*
 * Saves point-of-sale documents (receipts, credit notes, orders and table orders) to the database
 * through four data-access helpers. Each save method works out totals and weight from the
 * SaleLineModel list and creates the customer when only a name is given. It then inserts a header
 * row, stamps the returned header id onto every line, converts the lines to a DataTable and
 * inserts them. Receipts and credit notes also get a cash-transaction event whose signature is
 * built from the last stored signature, so those saves must run one at a time. A return of 0
 * signals failure or nothing to save, and errors inside the main try blocks are shown in a modal
 * message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ixbenix.Common;
using Ixbenix.Enums;
using Ixbenix.Repository;
using Ixbenix.Models;
using System.Threading.Tasks;
using Ixbenix.Models.SAFT;
using Ixbenix.SAFT;
using System.Collections.ObjectModel;

namespace Ixbenix.Helper
{
    class DBConnection
    {
        /// <summary>
        /// Data-access helpers created once in the constructor and shared by every save method; no
        /// method replaces them.
        /// </summary>
        AddData _addData;
        GetData _getData;
        UpdateData _updateData;
        DeleteData _deleteData;

        public DBConnection()
        {
            _addData = new AddData();
            _getData = new GetData();
            _updateData = new UpdateData();
            _deleteData = new DeleteData();
        }

        /// <summary>
        /// Saves a completed sale in this order: optional customer, header, lines, signed cash
        /// event, event lines, then payment details. Returns the new header id, or 0 if the header,
        /// lines or event could not be written; a customer created earlier stays saved even when 0
        /// is returned.
        /// </summary>
        public async Task<int> SaveReceipt(decimal kontant, decimal dankort, CustomerModel customer,
                                     List<SaleLineModel> dataTable, decimal tilbageBetaling, bool isExportInvoice,
                                     string paymentInfo, int paymentId, string cardScheme, string paymentGuId, DateTime invoiceDate)
        {
           
            var localKreditId = 0;
            var localKundeId = 0; 
            var localBilagnrId = 0;


            decimal totalVeagt;
            // Weight-unit lines add their Quantity and other lines add Weight × Quantity, each sum
            // divided by 1000; e.g. one weight line with Quantity 1500 plus a line with Weight 250
            // and Quantity 4 gives 1.5 + 1.0 = 2.5.
            totalVeagt = ((decimal)dataTable.Where(x => x.UnitId == (int)UnitMainModel.Weight).Sum(x => x.Quantity)) / 1000;
            totalVeagt += ((decimal)dataTable.Where(x => x.UnitId != (int)UnitMainModel.Weight).Sum(x => (x.Weight * x.Quantity))) / 1000;
            // Net is gross minus tax per line; a line with TotalPriceWithTax 125 and TotalTaxValue
            // 25 adds 100 here, 25 to vatAmount and 125 to amount.
            var _netAmount = dataTable.Sum(x => (x.TotalPriceWithTax - x.TotalTaxValue));
            var vatAmount = dataTable.Sum(x => x.TotalTaxValue);
            var amount = dataTable.Sum(x => x.TotalPriceWithTax);

            localKundeId = customer.Id;
            // A new customer is inserted only when no id is given but a name is; if that insert
            // throws, the error is shown and the sale continues with customer id 0.
            if (customer.Id == 0 && (!string.IsNullOrWhiteSpace(customer.Name)))
            {
                try
                {
                    CustomerModel customerModel = await _addData.CustomerAsync(customer);
                    localKundeId = customerModel.Id;
                }
                catch (Exception ex1)
                {
                    new View.MessageBoxCustom(ex1.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                }


            }

            try
            {
                // Lines with ItemId 0 are never stored, but their prices still count in the totals
                // computed above.
                var lines = dataTable.Where(x => x.ItemId != 0).ToList();
                if (lines.Count == 0)
                {
                    return 0;
                }

                var saleHeaderModel = new SaleHeaderModel
                {
                    Date = invoiceDate,
                    SalerId = GlobalInfo.UserId,
                    KundeId = localKundeId,
                    Kontant = (double)kontant,
                    Dankort = (double)dankort,
                    CreditId = localKreditId,
                    Export = isExportInvoice,
                    Amount = (double)amount,
                    Refund = (double)tilbageBetaling,
                    NetAmount = (double)_netAmount,
                    Weight = (double)totalVeagt,
                    VatAmount = (double)vatAmount
                };

                // The header must be written first because its id is the foreign key for the lines
                // and the event number; an id below 1 means nothing was created and the method
                // stops.
                localBilagnrId = await _addData.SaleHeaderAsync(saleHeaderModel);
                if (localBilagnrId < 1)
                {
                    return 0;
                }
                
                // This changes the caller's SaleLineModel objects, not copies, so the caller sees
                // the header id on them afterwards.
                lines.Update(x => x.Id = localBilagnrId);

                List<SaleLineToDBModel> lineModels = new List<SaleLineToDBModel>();
                foreach (var x in lines)
                {
                    lineModels.Add(new SaleLineToDBModel(x));
                }
                var salelines = GlobalInfo.ToDataTable(lineModels);
                if (salelines.Rows.Count == 0)
                {
                    return 0;
                }

                await _addData.SaleLinesAsync(salelines);

                // The code is chosen from the card amount, payment id and terminal text, see
                // GetPaymentCodeId; it is stored on the cash event below.
                int paymentCodeId = GetPaymentCodeId(dankort, paymentId, paymentInfo);

                EventCashtransactionModel eventCashtransactionModel = new EventCashtransactionModel();
                eventCashtransactionModel.Nr = localBilagnrId;
                eventCashtransactionModel.TransID = localBilagnrId;
                // FirstOrDefault returns null when no event type matches, so .Id throws; the catch
                // then returns 0 even though header and lines are already stored.
                eventCashtransactionModel.TransTypeId = GlobalInfo.EventTypes.FirstOrDefault(x => x.PredefinedBasicID == 11001).Id;
                // The amount type is C for a zero or positive total and D for a negative one; e.g.
                // a total of 125 gives C.
                eventCashtransactionModel.AmntTp = (amount >= 0) ? char.Parse(SupportedSAFTAmntTps.C.ToString()) : char.Parse(SupportedSAFTAmntTps.D.ToString());
                eventCashtransactionModel.EmpID = GlobalInfo.UserId;
                // Same value as amount, summed again over every line, including lines with ItemId
                // 0.
                eventCashtransactionModel.TransAmntIn = (dataTable.Sum(x => x.TotalPriceWithTax));
                eventCashtransactionModel.TransAmntEx = (_netAmount);
                eventCashtransactionModel.DegitalPaymentTypeId = paymentCodeId;
                eventCashtransactionModel.TransDateTime = invoiceDate;


                // The latest stored signature is read just before signing so this event chains
                // onto it; another event written between this read and the insert below would
                // break the chain.
                var ReceiptData = await _getData.EventCashTransactionLastSignatureAsync();

                // All signing outputs are copied onto the model so the stored row carries its
                // signature, key version, certificate and unsigned receipt data.
                var _DigitalSignatureModel = DigitalSignature.SignTransaction(eventCashtransactionModel, ReceiptData);

                eventCashtransactionModel.Signature = _DigitalSignatureModel.Signature;
                eventCashtransactionModel.KeyVersion = _DigitalSignatureModel.KeyVersion;
                eventCashtransactionModel.CertificateData = _DigitalSignatureModel.CertificateData;
                eventCashtransactionModel.ReceiptData = _DigitalSignatureModel.ReceiptDataWithOutSignature;
                eventCashtransactionModel.IsSignatureValid = _DigitalSignatureModel.IsSignatureValid;



                // The returned event id links the event lines written next.
                var eventcashtransactionid = await _addData.EventCashTransactionAsync(eventCashtransactionModel);

                //fetch salelines to get all columns like Linicashamount
                var salelinesfromdb = await _getData.SaleLinesAsync(localBilagnrId);

                // Event lines are built from the lines as stored, and the event type is found by
                // its English description.
                await _addData.EventCashtransactionLineAsync(eventcashtransactionid, GlobalInfo.EventTypes.FirstOrDefault(x => x.EnglishDescription == "Sale").Id, salelinesfromdb);
            }
            catch (Exception ex3)
            {
                // Any failure in the header, lines or event steps ends the method here with 0, so
                // the payment steps below run only after a successful save.
                new View.MessageBoxCustom(ex3.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();

                return 0;
            }

            

            
            // Mobile payment details are saved only for payment ids 2, 10 (web) and 13 (MobilePay Sweden)
            // when that payment is active and marked internal; otherwise the card-terminal branch is tried.
            if (dankort != 0 && (paymentId == (int)SupportedPayments.MobilePayDenmark || paymentId == (int)SupportedPayments.MobilePayWeb || paymentId == (int)SupportedPayments.MobilePaySweden) && GlobalInfo.ActivePayments.Any(x => x.Id == paymentId && x.IsInternalPayment))
            {
                // These payment-detail writes sit outside any try block, so an exception here
                // reaches the caller after the sale is already saved.
                await _addData.MobilePaySaleHeaderAsync(localBilagnrId, paymentInfo, cardScheme);
            }
            else
            {
                // Card details are stored only when there is a card amount and non-empty terminal
                // text, and only for the three listed terminal types; other terminals skip this
                // step silently.
                if (dankort != 0 && String.IsNullOrEmpty(paymentInfo) == false && localBilagnrId > 0)
                {
                    try
                    {
                        if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VerifoneP400 || GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.FlatPay || GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VexelPay)
                        {
                            if (cardScheme == null)
                            {
                                // A null card scheme is stored as "Mastercard"; an empty string is
                                // kept as it is.
                                cardScheme = "Mastercard";
                            }

                            await _addData.FlatPaySaleHeaderAsync(localBilagnrId, cardScheme, paymentInfo, paymentGuId);
                        }
                    }
                    catch (Exception ex)
                    {
                        new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                    }
                }
            }
            // This runs whether or not the MobilePay branch ran, so a MobilePay sale gets both a
            // MobilePay row and a payment-method row.
            if (dankort != 0 && localBilagnrId > 0 && paymentId > 0)
            {
                // Save Used Payment Method
                await _addData.PaymentSaleHeaderAsync(paymentId, localBilagnrId);
            }
            // When any line has ItemNumber 105, the first active payment with IsRevenue false is
            // also recorded against the header; if none exists, nothing is written.
            if (dataTable.Any(x => x.ItemNumber == 105) && localBilagnrId > 0)
            {
                var payment = GlobalInfo.ActivePayments.FirstOrDefault(x => !x.IsRevenue);
                if (payment?.Id > 0)
                {
                    await _addData.PaymentSaleHeaderAsync(payment.Id, localBilagnrId);
                }
            }
            return localBilagnrId;
        }



        /// <summary>
        /// Saves a credit note against the receipt creditId: all amounts are negated, the new
        /// header is linked back to the original, refund records are written, then lines, a signed
        /// cash event and payment details follow as in SaveReceipt. Returns the new header id or 0.
        /// </summary>
        public async Task<int> SaveCredit(int creditId, decimal kontant, decimal dankort, CustomerModel customer, List<SaleLineModel> dataTable,
            bool isExportInvoice, string paymentInfo, int paymentId, string cardScheme, string paymentGuId, DateTime invoiceDate)
        {
            
            var localKundeId = 0;
            var localBilagnrId = 0;

            decimal totalVeagt;
            totalVeagt = ((decimal)dataTable.Where(x => x.UnitId == (int)UnitMainModel.Weight).Sum(x => x.Quantity)) / 1000;
            totalVeagt += ((decimal)dataTable.Where(x => x.UnitId != (int)UnitMainModel.Weight).Sum(x => (x.Weight * x.Quantity))) / 1000;
            decimal _netAmount, vatAmount, totalbelob;
            // Totals are taken from the still-positive line values and negated here, before the
            // lines themselves are negated below; e.g. one line of 125 gross and 25 tax gives net
            // -100, VAT -25 and total -125. Reordering these steps would give positive totals.
            _netAmount = (-1) * dataTable.Sum(x => (x.TotalPriceWithTax - x.TotalTaxValue));
            vatAmount = (-1) * dataTable.Sum(x => x.TotalTaxValue);
            totalbelob = (-1) * dataTable.Sum(x => x.TotalPriceWithTax);
            
            localKundeId = customer.Id;
            if (customer.Id == 0 && (!string.IsNullOrWhiteSpace(customer.Name)))
            {
                try
                {
                    CustomerModel customerModel = await _addData.CustomerAsync(customer);
                    localKundeId = customerModel.Id;
                }
                catch (Exception ex)
                {
                    new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                }
            }
            // hvis ingen kundeid fra kundeform, så bruger vi kundeid fra træk på kunde knappe og søgeknappe

            try
            {
                var saleHeaderModel = new SaleHeaderModel
                {
                    Date = invoiceDate,
                    SalerId = GlobalInfo.UserId,
                    KundeId = localKundeId,
                    Kontant = (double)kontant,
                    Dankort = (double)dankort,
                    CreditId = creditId,
                    Export = isExportInvoice,
                    Amount = (double)totalbelob,
                    NetAmount = (double)_netAmount,
                    Weight = (double)totalVeagt,
                    VatAmount = (double)vatAmount
                };

                // As in SaveReceipt, a header id below 1 means no credit note was issued, so the
                // original receipt is left unlinked and nothing else is written.
                localBilagnrId = await _addData.SaleHeaderAsync(saleHeaderModel);
                if (localBilagnrId < 1)
                {
                    return 0;
                }

                // The original receipt's header is updated to point at this credit note.
                await _updateData.SaleHeaderUpdateCreditInvoiceAsync(creditId, localBilagnrId);

            }
            catch (Exception ex)
            {
                new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                return 0;
            }


            // Both item numbers trigger the same refund call, so a credit with lines of both 105
            // and 104 calls GiftCardRefundAsync twice with the same ids.
            if (dataTable.Any(x => x.ItemNumber == 105))
            {
                await _addData.GiftCardRefundAsync(creditId, localBilagnrId);
            }

            if (dataTable.Any(x => x.ItemNumber == 104))
            {
                await _addData.GiftCardRefundAsync(creditId, localBilagnrId);
            }


            // These refund calls are outside any try block; an exception here reaches the caller
            // after the header is saved and linked, and before any lines are written.
            await _addData.CustomerLineRefundAsync(creditId, localBilagnrId);

            // Every line, including those with ItemId 0, gets the new header id, mutating the
            // caller's objects.
            dataTable.Update(x => x.Id = localBilagnrId);

            var lines = dataTable.Where(x => x.ItemId != 0).ToList();


            // Line prices are flipped in place on the caller's objects, so the stored lines carry
            // negative amounts matching the negative header; e.g. PriceWithTax 125 becomes -125.
            lines.Update(x => x.PriceAsIs = (x.DecimalPriceAsIs * (-1)).ToString() ?? "");
            lines.Update(x => x.PriceWithTax *= (-1));
            lines.Update(x => x.TotalPriceAsIs *= (-1));
            lines.Update(x => x.TotalTaxValue *= (-1));
            lines.Update(x => x.TotalPriceWithTax *= (-1));

            try
            {
                List<SaleLineToDBModel> lineModels = new List<SaleLineToDBModel>();
                foreach (var x in lines)
                {
                    lineModels.Add(new SaleLineToDBModel(x));
                }
                // Unlike SaveReceipt, an empty line list is not checked here, so the insert runs
                // with whatever rows the conversion produces.
                var salelines = GlobalInfo.ToDataTable(lineModels);

                await _addData.SaleLinesAsync(salelines);
               
                int paymentCodeId = GetPaymentCodeId(dankort, paymentId, paymentInfo);

                EventCashtransactionModel eventCashtransactionModel = new EventCashtransactionModel();
                eventCashtransactionModel.Nr = (localBilagnrId);
                eventCashtransactionModel.TransID = localBilagnrId;
                // A missing event type makes .Id throw; the catch returns 0 after the header,
                // link, refunds and lines are already stored.
                eventCashtransactionModel.TransTypeId = GlobalInfo.EventTypes.FirstOrDefault(x => x.PredefinedBasicID == 11006).Id;
                // For a normal credit the total is negative, so the amount type is D; e.g. -125
                // gives D.
                eventCashtransactionModel.AmntTp = (totalbelob >= 0) ? char.Parse(SupportedSAFTAmntTps.C.ToString()) : char.Parse(SupportedSAFTAmntTps.D.ToString());
                eventCashtransactionModel.EmpID = GlobalInfo.UserId;
                eventCashtransactionModel.TransAmntIn = totalbelob;
                eventCashtransactionModel.TransAmntEx = _netAmount;
                eventCashtransactionModel.DegitalPaymentTypeId = (paymentCodeId);
                eventCashtransactionModel.TransDateTime = invoiceDate;



                // As in SaveReceipt, the previous signature is read immediately before signing so
                // the credit note's event links onto the latest stored one; nothing else may write
                // a cash event in between.
                var ReceiptData = await _getData.EventCashTransactionLastSignatureAsync();

                var _DigitalSignatureModel = DigitalSignature.SignTransaction(eventCashtransactionModel, ReceiptData);

                eventCashtransactionModel.Signature = _DigitalSignatureModel.Signature;
                eventCashtransactionModel.KeyVersion = _DigitalSignatureModel.KeyVersion;
                eventCashtransactionModel.CertificateData = _DigitalSignatureModel.CertificateData;
                eventCashtransactionModel.ReceiptData = _DigitalSignatureModel.ReceiptDataWithOutSignature;
                eventCashtransactionModel.IsSignatureValid = _DigitalSignatureModel.IsSignatureValid;



                var eventcashtransactionid = await _addData.EventCashTransactionAsync(eventCashtransactionModel);

                //fetch salelines to get all columns like Linicashamount
                var salelinesfromdb = await _getData.SaleLinesAsync(localBilagnrId);

                // Event lines use the type described as "Returns" instead of "Sale".
                await _addData.EventCashtransactionLineAsync(eventcashtransactionid, GlobalInfo.EventTypes.FirstOrDefault(x => x.EnglishDescription == "Returns").Id, salelinesfromdb);


            }
            catch (Exception ex)
            {
                new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                return 0;
            }

            // Payment details are recorded the same way as in SaveReceipt, outside any try block,
            // so exceptions reach the caller.
            if (dankort != 0 && (paymentId == (int)SupportedPayments.MobilePayDenmark || paymentId == (int)SupportedPayments.MobilePayWeb || paymentId == (int)SupportedPayments.MobilePaySweden) && GlobalInfo.ActivePayments.Any(x => x.Id == paymentId && x.IsInternalPayment))
            {
                await _addData.MobilePaySaleHeaderAsync(localBilagnrId, paymentInfo, cardScheme);
            }
            else
            {
                if (dankort != 0 && String.IsNullOrEmpty(paymentInfo) == false && localBilagnrId > 0)
                {
                    try
                    {
                        if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VerifoneP400 || GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.FlatPay || GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VexelPay)
                        {
                            if (cardScheme == null)
                            {
                                cardScheme = "Mastercard";
                            }

                            await _addData.FlatPaySaleHeaderAsync(localBilagnrId, cardScheme, paymentInfo, paymentGuId);
                        }
                    }
                    catch (Exception ex)
                    {
                        new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                    }
                }
            }
            // This runs whether or not the MobilePay branch ran, so a MobilePay credit gets both a
            // MobilePay row and a payment-method row.
            if (dankort != 0 && localBilagnrId > 0 && paymentId > 0)
            {
                // Save Used Payment Method
                await _addData.PaymentSaleHeaderAsync(paymentId, localBilagnrId);
            }
            // As in SaveReceipt, lines with ItemNumber 105 also record the first active payment
            // with IsRevenue false, if there is one.
            if (dataTable.Any(x => x.ItemNumber == 105) && localBilagnrId > 0)
            {
                var payment = GlobalInfo.ActivePayments.FirstOrDefault(x => !x.IsRevenue);
                if (payment?.Id > 0)
                {
                    await _addData.PaymentSaleHeaderAsync(payment.Id, localBilagnrId);
                }
            }
            return localBilagnrId;
        }


        /// <summary>
        /// Saves an order as an immediate header and lines, with no cash event or signature. Totals
        /// and VAT come from the caller instead of being summed from the lines. Returns the header
        /// id or 0.
        /// </summary>
        public async Task<int> SaveOrder(decimal totalbelob, decimal kontant, decimal dankort, CustomerModel customer,
                                     ObservableCollection<SaleLineModel> dataTable, string kommentar, string OrderType, decimal tilbageBetaling, bool isExportInvoice, decimal vatAmount, bool isOrderPayedInWP = false)
        {
            var localKreditId = 0;
            var localKundeId = 0;
            var localBilagnrId = 0;
            decimal totalVeagt;
            totalVeagt = ((decimal)dataTable.Where(x => x.UnitId == (int)UnitMainModel.Weight).Sum(x => x.Quantity)) / 1000;
            totalVeagt += ((decimal)dataTable.Where(x => x.UnitId != (int)UnitMainModel.Weight).Sum(x => (x.Weight * x.Quantity))) / 1000;
            // Net is derived from the caller's figures; e.g. total 125 and VAT 25 give 100.
            decimal _netAmount = totalbelob - vatAmount;
           
            localKundeId = customer.Id;
            if (customer.Id == 0 && (!string.IsNullOrWhiteSpace(customer.Name)))
            {
                try
                {
                    CustomerModel customerModel = await _addData.CustomerAsync(customer);
                    localKundeId = customerModel.Id;
                }
                catch (Exception ex1)
                {
                    new View.MessageBoxCustom(ex1.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                }


            }

            try
            {
                DateTime dateval;
                // The header date is the text between the first and second '|' of kommentar when
                // that text parses as a DateTime; otherwise the current time is used. A null
                // kommentar throws here, and the catch below returns 0.
                if (!(kommentar.Split('|').Count() > 1 && DateTime.TryParse(kommentar.Split('|')[1], out dateval)))
                {
                    dateval = DateTime.Now;
                }
                var saleHeaderModel = new SaleHeaderModel
                {
                    Date = dateval,
                    SalerId = GlobalInfo.UserId,
                    KundeId = localKundeId,
                    Kontant = (double)kontant,
                    Dankort = (double)dankort,
                    CreditId = localKreditId,
                    Export = isExportInvoice,
                    Amount = (double)totalbelob,
                    Refund = (double)tilbageBetaling,
                    NetAmount = (double)_netAmount,
                    Weight = (double)totalVeagt,
                    VatAmount = (double)vatAmount,
                    Kommentar = kommentar,
                    Kommentar2 = OrderType
                };

                // The WP-paid flag is passed through to the header insert; the full kommentar and
                // the order type are stored on the header as well.
                localBilagnrId = await _addData.ImmediateBilagHeaderAsync(saleHeaderModel, isOrderPayedInWP);
            }
            catch (Exception ex1)
            {
                new View.MessageBoxCustom(ex1.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();

                return 0;
            }


            // Only an id of exactly 0 stops here, unlike the below-1 check in the other save
            // methods.
            if (localBilagnrId == 0) return 0;


            // All lines get the header id, but only those with a non-zero ItemId are converted and
            // inserted.
            dataTable.Update(x => x.Id = localBilagnrId);

            var lines = dataTable.Where(x => x.ItemId != 0).ToList();

            try
            {
                List<SaleLineToDBModel> lineModels = new List<SaleLineToDBModel>();
                foreach (var x in lines)
                {
                    lineModels.Add(new SaleLineToDBModel(x));
                }
                var salelines = GlobalInfo.ToDataTable(lineModels);

                await _addData.ImmediateBilagLinesAsync(salelines);
            }
            catch (Exception ex3)
            {
                new View.MessageBoxCustom(ex3.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();

                return 0;
            }


            return localBilagnrId;
        }

        /// <summary>
        /// Maps a payment to the code stored as DegitalPaymentTypeId on cash events. 12001 is
        /// returned when there is no payment id, no digital amount or an unlisted payment.
        /// </summary>
        private int GetPaymentCodeId(decimal digitalPayment, int paymentId, string paymentInfo)
        {
            if (paymentId < 1)
            {
                return 12001;
            }

            if (digitalPayment == 0)
            {
                return 12001;
            }

            if (paymentId == (int)SupportedPayments.DankortDenmark)
            {
                // The terminal text is matched without regard to case, and a null text counts as
                // empty. "debit" is tested first, so text containing both words gives 12002, and
                // text containing neither also falls back to 12002.
                if ((paymentInfo ?? "").ToLower().Contains("debit"))
                {
                    return 12002;
                }

                if ((paymentInfo ?? "").ToLower().Contains("credit"))
                {
                    return 12003;
                }

                return 12002;
            }

            // All three MobilePay ids share one code, matching the three ids tested in the save
            // methods.
            if (paymentId == (int)SupportedPayments.MobilePayDenmark || paymentId == (int)SupportedPayments.MobilePayWeb || paymentId == (int)SupportedPayments.MobilePaySweden)
            {
                return 12011;
            }

            if (paymentId == (int)SupportedPayments.Overførsel)
            {
                return 12004;
            }

            if (paymentId == (int)SupportedPayments.Justeat)
            {
                return 12999;
            }

            if (paymentId == (int)SupportedPayments.Gavekort)
            {
                return 12005;
            }

            return 12001;
        }


        /// <summary>
        /// Saves or clears an open table order. An empty line list deletes the table's stored order
        /// and returns 0; otherwise a new immediate header and lines are written under the customer
        /// that carries the table name, and the header id is returned.
        /// </summary>
        public async Task<int> SaveTableOrder(string tableName, List<SaleLineModel> dataTable, string orderType)
        {
            var localBilagnrId = 0;


            if (dataTable.Count() == 0)
            {
                await _deleteData.TableByTableNameAsync(tableName);
                return localBilagnrId;
            }
            // A null or empty table name skips the lookup and saves the order under customer id 0.
            int customerId = 0;
            // The table must exist as a customer; an unknown name warns and stops, and so does a
            // lookup that throws.
            if (!string.IsNullOrEmpty(tableName))
            {
                try
                {
                    var data = await _getData.CustomerByTableNameAsync(tableName);
                    if (data != null)
                    {
                        customerId = data.Id;
                    }
                    else
                    {
                        new View.MessageBoxCustom("The table does not exist", View.MessageType.Warning, View.MessageButtons.Ok).ShowDialog();
                        return 0;
                    }
                }
                catch (Exception ex1)
                {
                    new View.MessageBoxCustom(ex1.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
                    return 0;
                }
            }

            try
            {
                var saleHeaderModel = new SaleHeaderModel
                {
                    Date = DateTime.Now,
                    SalerId = GlobalInfo.UserId,
                    KundeId = customerId,
                    Export = GlobalInfo.ExportInvoice,
                    Kommentar2 = orderType
                };

                // The header holds only date, seller, customer, export flag and order type;
                // amounts are not set here.
                localBilagnrId = await _addData.ImmediateBilagHeaderAsync(saleHeaderModel, false);
                if (localBilagnrId < 1)
                {
                    return 0;
                }
            }
            catch (Exception ex1)
            {
                new View.MessageBoxCustom(ex1.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();

                return 0;
            }

            // The company setting string is compared with each enum member's name and copied onto
            // every line as the matching int; if no name matches, the lines keep their current
            // values.
            if (GlobalInfo.CompanyInfo.VarenrStegkodeModelnr == VarenrStegkodeModelnr.Varenr.ToString())
            {
                dataTable.Update(x => x.VarenrStegkodeModelnr = (int)VarenrStegkodeModelnr.Varenr);
            }
            else if (GlobalInfo.CompanyInfo.VarenrStegkodeModelnr == VarenrStegkodeModelnr.Modelnr.ToString())
            {
                dataTable.Update(x => x.VarenrStegkodeModelnr = (int)VarenrStegkodeModelnr.Modelnr);
            }
            else if (GlobalInfo.CompanyInfo.VarenrStegkodeModelnr == VarenrStegkodeModelnr.Stregkode.ToString())
            {
                dataTable.Update(x => x.VarenrStegkodeModelnr = (int)VarenrStegkodeModelnr.Stregkode);
            }

            // Every line is stamped with the header id, and both offer date fields are set to the
            // same fixed value before conversion.
            dataTable.Update(x => x.Id = localBilagnrId);
            dataTable.Update(x => x.TilbudStartDato = new DateTime(2012, 6, 8));
            dataTable.Update(x => x.TilbudSlutDato = new DateTime(2012, 6, 8));

            // Lines with ItemId 0 are skipped, so a list holding only such lines leaves a header
            // with no lines.
            var lines = dataTable.Where(x => x.ItemId != 0).ToList();

            try
            {
                List<SaleLineToDBModel> lineModels = new List<SaleLineToDBModel>();
                foreach (var x in lines)
                {
                    lineModels.Add(new SaleLineToDBModel(x));
                }
                var salelines = GlobalInfo.ToDataTable(lineModels);

                // A failed line insert shows the error and returns 0, while the header written
                // above stays stored.
                await _addData.ImmediateBilagLinesAsync(salelines);
            }
            catch (Exception ex3)
            {
                new View.MessageBoxCustom(ex3.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();

                return 0;
            }


            return localBilagnrId;
        }
    }
}
