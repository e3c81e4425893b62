/*
 * Renders stored sales documents for output: an A4 invoice on the A4 printer, the same layout
 * saved as a PDF file, an 80 mm receipt, a kitchen ticket of lines not yet printed, a Z report,
 * and card-terminal receipts. The sale paths share one pattern: load the header by id or as the
 * last one saved on this computer, choose company data, load lines and customer, estimate pages
 * and per-rate tax totals, then draw. The printer paths draw inside a PrintPage handler that
 * captures these locals, so the remaining line list and the page counters carry from one page to
 * the next. After output the header is flagged as printed through UpdateData and AddEvent writes
 * an event row; the 80 mm path also posts the sale through SendInvoiceToPosPlusAndLog. Coordinates
 * are fixed numbers, largely shared between the printed and the PDF A4 layouts.
 */
using Newtonsoft.Json;
using Ixbenix.Enums;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Ixbenix.Models.PosPlus;
using Ixbenix.Models.SAFT;
using Ixbenix.Repository;
using Ixbenix.Services.PosPlus;
using Ixbenix.View;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Verifone.Vim.Api.Common;
using Verifone.Vim.Api.Common.Content;
using Verifone.Vim.Api.Common.Receipt;
using Verifone.Vim.Api.DeviceRequests.Print;
using Verifone.Vim.Api.Results;
using File = System.IO.File;
using Font = System.Drawing.Font;
using HorizontalAlignment = PdfSharp.Drawing.XStringAlignment;
using MessageBox = System.Windows.Forms.MessageBox;
using Pen = System.Drawing.Pen;
using XBrushes = PdfSharp.Drawing.XBrushes;
using XColor = PdfSharp.Drawing.XColor;
using XFont = PdfSharp.Drawing.XFont;
using XImage = PdfSharp.Drawing.XImage;
using XPen = PdfSharp.Drawing.XPen;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;

namespace Ixbenix.Helper
{
    /// <summary>
    /// Holds no state of its own: each method creates its own GetData, UpdateData or PrintDocument,
    /// and reads printer names, company data, tax rates and the label dictionary CountryLanguage
    /// from GlobalInfo. Labels are looked up by key and concatenated directly with values, so any
    /// separator between a label and its value has to be part of the label text.
    /// </summary>
    public static class PrintFunctions
    {
        /// <summary>
        /// Prints one sale as an A4 document on PrinterNameA4. BilagId is text converted with
        /// ReturnIntFromText, and supportedPrint picks where the header is read from. The method is
        /// async void, so the caller gets control back at the first await and can neither await
        /// completion nor catch its exceptions; the drawing itself happens later, inside
        /// pd.Print().
        /// </summary>
        public static async void PrintA4(string BilagId, SupportedPrint supportedPrint)
        {
            // An empty id is allowed only for LastSaved, which looks the header up by
            // GlobalInfo.ComputerId and never reads BilagId.
            if (string.IsNullOrEmpty(BilagId) && supportedPrint != SupportedPrint.LastSaved)
                return;
            GetData _getData = new GetData();
            UpdateData _updateData = new UpdateData();
            PrintDocument pd = new PrintDocument();
            List<SaleLineModel> SalesLinesList = new List<SaleLineModel>();
            CustomerModel CustomerLine = new CustomerModel();
            GlobalFunctions globalFunctions = new GlobalFunctions();
            // Taxs maps each TaxId found in the lines to the sum of their TotalTaxValue; it feeds
            // the tax summary drawn at the foot of the last page.
            Dictionary<int, decimal> Taxs = new Dictionary<int, decimal>();
            CompanyModel companyInfo = new CompanyModel();

            SalesLinesList.Clear();
            List<SaleLineModel> SalesLinesListPosPlus = new List<SaleLineModel>();
            CustomerLine = new CustomerModel();
            SaleHeaderModel SalesHeader = null;
            pd.PrinterSettings.PrinterName = GlobalInfo.CompanyInfo.PrinterNameA4;
            // pageAntal holds the pages still to print and drops by one per PrintPage call;
            // pageNumber counts up from zero; totalPages keeps the first estimate for the
            // "n(total)" page label.
            int pageAntal = 0;
            int pageNumber = 0;
            int totalPages = 0;

            // The header source follows supportedPrint: Invoice reads the sale header, Order the
            // immediate-bilag header, LastSaved the last header saved by this computer. Any other
            // value leaves SalesHeader null, and the method returns at the check below without
            // printing.
            if (supportedPrint == SupportedPrint.Invoice)
            {
                SalesHeader = await _getData.SaleHeaderAsync(BilagId.ReturnIntFromText());
            }
            else if (supportedPrint == SupportedPrint.Order)
            {
                SalesHeader = await _getData.ImmediateBilagHeaderAsync(BilagId.ReturnIntFromText());
            }
            else if (supportedPrint == SupportedPrint.LastSaved)
            {
                SalesHeader = await _getData.HeaderLastSavedAsync(GlobalInfo.ComputerId);
            }
            if (SalesHeader == null)
                return;

            var companyTask = await _getData.CompanyByIdAsync(SalesHeader.CompanyInformationId);

            // When the sale belongs to a company other than the active one, that company is loaded
            // and its logo bytes are wrapped in a new MemoryStream, or Image is set to null when
            // it has no logo. Otherwise the shared GlobalInfo.CompanyInfo is used together with
            // whatever Image stream it already holds.
            if (SalesHeader.CompanyInformationId != GlobalInfo.CompanyInfo.Id)
            {
                var company = await _getData.CompanyByIdAsync(SalesHeader.CompanyInformationId);
                companyInfo = company;
                MemoryStream CopmimageStream = null;
                if (companyInfo.ByteImage != null)
                {
                    CopmimageStream = new MemoryStream(companyInfo.ByteImage);
                    CopmimageStream.Seek(0, SeekOrigin.Begin);
                }
                companyInfo.Image = CopmimageStream;
            }
            else
            {
                companyInfo = GlobalInfo.CompanyInfo;
            }


            // The line table is chosen from the header's own InvoiceOrOrder text compared with
            // "Invoice", not from supportedPrint. A LastSaved header therefore still reads its
            // lines from the matching table.
            if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                var saleLines = await _getData.SaleLinesAsync(SalesHeader.Id);
                SalesLinesList = saleLines;
            }
            else
            {
                var saleLines = await _getData.ImmediateBilagLinesAsync(SalesHeader.Id);
                SalesLinesList = saleLines;
            }

            var customer = await _getData.CustomerByIdAsync(SalesHeader.CustomerLineId);
            CustomerLine = customer;
            // Kommentar2 serves two roles. Text that parses as a number is taken as a gift-card
            // amount for the totals block, while other text becomes the document label in the
            // customer column (see the check before the invoice label).
            decimal giftCardAmount = SalesHeader.Kommentar2.Return2DecimalFromText();
            // The item count printed in the totals block is the sum of UnitQuantity over all
            // lines. It is taken before the page loop removes any lines.
            int invoiceItemsQuantity = SalesLinesList.Sum(x => x.UnitQuantity);
            if (SalesLinesList != null && SalesLinesList.Count > 0)
            {
                double creditCard = SalesHeader.Dankort;
                double cash = SalesHeader.Kontant;
                double creditCardAndCashTotal = creditCard + cash;

                // The estimate's rows per page start at 33, lose one when both card and cash were
                // paid, and lose one more when their sum is non-zero, leaving room for payment
                // rows. Card 100 and cash 0 gives 32; card 60 and cash 40 gives 31; nothing paid
                // gives 33.
                int LINES_PER_SIDE = 33;
                if (creditCard > 0 && cash > 0)
                {
                    LINES_PER_SIDE--;
                }

                if (creditCardAndCashTotal != 0)
                {
                    LINES_PER_SIDE--;
                }

                int descriptionOver36 = 0;
                foreach (var item in SalesLinesList)
                {
                    if (item.Description.Length > 36)
                    {
                        // Extra rows for a long description use integer division of its length
                        // minus one by 36: 37 characters give 1, 72 give 1 and 73 give 2. This
                        // matches the 36-character cuts of the wrap loop in the handler. Line
                        // breaks inside a description are not counted here.
                        descriptionOver36 += (item.Description.Length - 1) / 36;
                    }

                    if (!string.IsNullOrWhiteSpace(item.Comment))
                    {
                        descriptionOver36++;
                        if (item.Comment.Length > 36)
                        {
                            descriptionOver36++;
                        }
                    }
                }

                // Estimates the page count. Every item line counts once, a description adds a line
                // for each 36 characters past its first 36, a comment adds one, and a comment over
                // 36 characters adds another. The total is divided by LINES_PER_SIDE with integer
                // division, and one is added. Example: 40 lines plus 5 extra with both card and
                // cash paid (LINES_PER_SIDE 31) gives 45 / 31 + 1 = 2 pages. A count that is an
                // exact multiple also rounds up: 33 / 33 + 1 = 2.
                pageAntal = ((SalesLinesList.Count() + descriptionOver36) / LINES_PER_SIDE + 1);
                totalPages = pageAntal;
                Taxs.Clear();
                // GroupBy yields each TaxId once, so Add never sees a duplicate key. A rate whose
                // lines sum to zero still gets an entry; the summary filters it out when printing.
                foreach (var taxId in SalesLinesList.GroupBy(x => x.TaxId).Select(x => x.Key))
                {
                    Taxs.Add(taxId, SalesLinesList.Where(x => x.TaxId == taxId).Sum(x => x.TotalTaxValue));
                }
            }
            // flatPay is loaded only for invoices and stays null for orders, so the extra
            // terminal-receipt page never starts for an order. Every later use first checks it
            // with ?. and Id > 0.
            FlatPaySaleHeaderModel flatPay = null;
            if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                FlatPaySaleHeaderModel saleLinesFlatPay = await _getData.FlatPaySaleHeaderAsync(SalesHeader.Id);
                flatPay = saleLinesFlatPay;
            }
            // The handler sets this on the last item page of an invoice that has a terminal
            // record. The next PrintPage call then draws only the terminal receipt.
            bool printFlatPay = false;
            // PrintDocument calls this handler once per page while pd.Print() runs and keeps
            // calling it while e.HasMorePages is true. The handler captures the method's locals,
            // so SalesLinesList, pageAntal, pageNumber, flatPay and printFlatPay persist between
            // calls. Each call draws from the front of the remaining lines, removes what it drew
            // and decides whether another page follows.
            pd.PrintPage += delegate(object sender, PrintPageEventArgs e)
            {
                if (globalFunctions == null)
                    globalFunctions = new GlobalFunctions();

                // Layout constants are in the printer Graphics' default unit, hundredths of an
                // inch, and are recreated on every call. Item rows start at y 236 and are 22
                // apart, so row n sits at 236 + 22 * n. The columns are: item number at 40,
                // description at 210, unit centred at 520, quantity centred at 600, price
                // right-aligned at 680 and amount right-aligned at 770.
                int firstCol = 30;
                int secondCol = 210;
                int lineSeparatorFileTextTop = 1028;
                int companyImagePositionY = 40;
                string fontFamily = "Times New Roman";
                float fontSize = 12f;
                int fontSize10 = 40;
                int twoColumns = 550;
                int firstColDown = 20;
                int firstColDownLineInc = 22;
                int fileTextBaseY = 236;
                int lineColX = 40;
                int crdDebX = 200;
                int headerItemLinesTopY = 520;
                int qtyTopY = 590;
                int priceTopY = 680;
                int amountTopY = 770;
                int footerLinesTopY = 740;
                int appVersionTopY = 998;
                Font fonnt = new Font(fontFamily, fontSize);

                // Terminal-receipt page, reached only on the call after the last item page has set
                // printFlatPay. The receipt is drawn from (300, 258). Clearing flatPay and setting
                // HasMorePages to false then ends the print job.
                if (flatPay?.Id > 0 && printFlatPay)
                {
                    var curPoint = new PointF(crdDebX + 100, fileTextBaseY + firstColDownLineInc);
                    PrintFlatPay(e, curPoint, fonnt, flatPay);
                    e.HasMorePages = false;
                    flatPay = null;
                    return;
                }

                var lineThick = new Pen(Brushes.Black, 2);
                // Everything on an item page needs a header with a positive Id. Without one the
                // page stays blank, and HasMorePages keeps its default of false.
                if (SalesHeader?.Id > 0)
                {
                    SolidBrush drawBrush = new SolidBrush(Color.White);

                    #region Company

                    // Two thick full-width rules are drawn at y 218 (1028 - 810) and y 238 (1028 -
                    // 790), around the column headings drawn from y 216.
                    e.Graphics.DrawLine(lineThick, firstCol, 1028 - 810, 790, 1028 - 810);
                    e.Graphics.DrawLine(lineThick, firstCol, 1028 - 790, 790, 1028 - 790);
                    // The logo is read from companyInfo.Image on every page and drawn scaled into
                    // a 300 by 110 box at (220, 40). The using statement disposes each decoded
                    // Image after drawing.
                    if (companyInfo.Image != null)
                    {
                        using Image image = Image.FromStream(companyInfo.Image);
                        e.Graphics.DrawImage(image, 220, companyImagePositionY, 300, 110);
                    }
                    // A thick rule at y 1028 separates the body from the footer text.
                    e.Graphics.DrawLine(lineThick, firstCol, lineSeparatorFileTextTop, 790,
                        lineSeparatorFileTextTop);
                    // The company block runs down the left column at 20 + 22 * n for n from 1 to
                    // 8, that is y 42 to 196, so it ends above the heading rules.
                    e.Graphics.DrawString(companyInfo.Navn,
                        fonnt, Brushes.Black, firstCol, firstColDown + firstColDownLineInc);
                    e.Graphics.DrawString(companyInfo.CombinationAdresse,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 2));
                    e.Graphics.DrawString(companyInfo.Postnr + "  " + companyInfo.City,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 3));
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Phone"] + companyInfo.PhoneNumber,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 4));
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["RegistrationNo"] + companyInfo.CVR,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 5));
                    e.Graphics.DrawString(companyInfo.Hjemmeside,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 6));
                    e.Graphics.DrawString(companyInfo.Email,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 7));
                    e.Graphics.DrawString(companyInfo.Banknavn + "  " + companyInfo.Regnr + "  " + companyInfo.Kontonr,
                        fonnt, Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 8));
                    // The register id shares row 8 (y 196) with the bank details and is pushed
                    // right by its run of leading spaces. For Sweden it shows the cash register
                    // name from PosPlusBaseInfo; for other countries it shows the licence value.
                    if (GlobalInfo.CompanyInfo.CountryId == (int)SupportedCountries.Sweden)
                        e.Graphics.DrawString("                                                     Kasse ID.: " + GlobalInfo.PosPlusBaseInfo.CashRegisterName, fonnt,
                                        Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 8));
                    else
                        e.Graphics.DrawString("                                                     Kasse ID.: " + GlobalInfo.EvmeBexPosLicense, fonnt,
                                        Brushes.Black, firstCol, firstColDown + (firstColDownLineInc * 8));

                    // Because pageAntal counts down, a value of 1 here means the last estimated
                    // page. On that page, when more than one tax rate is configured, the footer
                    // text moves down one row to y 1050.
                    if (pageAntal == 1 && GlobalInfo.Taxs.Count > 1)
                    {
                        e.Graphics.DrawString(GlobalInfo.CompanyInfo.ReceiptFoder, fonnt,
                            Brushes.Black, firstCol, lineSeparatorFileTextTop + firstColDownLineInc);
                    }
                    else
                    {
                        e.Graphics.DrawString(GlobalInfo.CompanyInfo.ReceiptFoder, fonnt,
                            Brushes.Black, firstCol, lineSeparatorFileTextTop);
                    }
                    #endregion

                    #region Customer

                    // The customer block fills the right column at x 550 in the same rows as the
                    // company block. It is drawn only for a customer with a positive CustomerId.
                    if (CustomerLine?.CustomerId > 0)
                    {
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["CustomerNo"] + CustomerLine.CustomerId,
                            fonnt, Brushes.Black, twoColumns, firstColDown + firstColDownLineInc);
                        e.Graphics.DrawString(CustomerLine.Name,
                            fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 2));
                        e.Graphics.DrawString(CustomerLine.Address,
                            fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 3));
                        e.Graphics.DrawString(CustomerLine.PostalCode + " " + CustomerLine.City,

                            fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 4));
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["RegistrationNo"] + CustomerLine.PersonalId,
                            fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 5));

                    }
                    // A Kommentar2 that does not read as a number takes the place of the invoice,
                    // copy or credit note label in row 6.
                    if (!string.IsNullOrEmpty(SalesHeader.Kommentar2) && SalesHeader.Kommentar2.ReturnDecimalFromText() == 0)
                    {
                        e.Graphics.DrawString(
                        SalesHeader.Kommentar2 +
                        GlobalInfo.CountryLanguage["No"] +
                        SalesHeader.Id,
                        fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                    }
                    // With an empty or numeric Kommentar2, the label follows the header. A header
                    // already flagged as printed is a copy. A header linked through CreditId is
                    // labelled invoice when its Id is the lower of the pair and credit note when
                    // it is the higher. Anything else is an invoice. Example: Id 120 with CreditId
                    // 135 is labelled invoice; Id 135 with CreditId 120 is labelled credit note.
                    if (string.IsNullOrEmpty(SalesHeader.Kommentar2) || SalesHeader.Kommentar2.ReturnDecimalFromText() != 0)
                    {
                        if (SalesHeader.IsPrinted)
                        {
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["CopyInvoiceNo"] + SalesHeader.Id,
                                fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                        }
                        else if (SalesHeader.CreditId > 0)
                        {
                            if (SalesHeader.Id < SalesHeader.CreditId)
                            {
                                e.Graphics.DrawString(GlobalInfo.CountryLanguage["InvliceNo"] + SalesHeader.Id,
                           fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                            }
                            else
                            {
                                e.Graphics.DrawString(GlobalInfo.CountryLanguage["CreditNote"] + SalesHeader.Id,
                                    fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                            }
                        }
                        else
                        {
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["InvliceNo"] + SalesHeader.Id,
                           fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                        }
                    }
                    // The date shows the first 10 characters of DateTime.ToString() in the current
                    // culture. That is the date part for a culture that writes the date as 10
                    // characters before the time.
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Date"] + SalesHeader.Date.ToString().Substring(0, 10),
                        fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 7));
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["ProcessedBy"] + SalesHeader.SalerName,
                        fonnt, Brushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 8));

                    #endregion

                    // Column headings sit 20 units above the first item row, at y 216, and use the
                    // same x positions as the item columns.
                    var headerItemPointQuantity = new PointF(firstCol + 10, fileTextBaseY - 20);
                    var headerItemPoint = new PointF(secondCol, fileTextBaseY - 20);
                    var headerItemLinesTop = new PointF(headerItemLinesTopY, fileTextBaseY - 20);
                    var qty = new PointF(qtyTopY, fileTextBaseY - 20);
                    var priceTop = new PointF(priceTopY, fileTextBaseY - 20);
                    var amountTop = new PointF(amountTopY, fileTextBaseY - 20);
                    // Alignment decides how each string sits against its point: Near starts the
                    // text at x, Center centres it on x, and Far ends it at x. Several of these
                    // formats differ only in name.
                    StringFormat left = new StringFormat();
                    left.Alignment = StringAlignment.Near;

                    StringFormat double_left = new StringFormat();
                    double_left.Alignment = StringAlignment.Near;

                    StringFormat quantity_left = new StringFormat();
                    quantity_left.Alignment = StringAlignment.Center;

                    StringFormat priceFormat = new StringFormat();
                    priceFormat.Alignment = StringAlignment.Far;

                    StringFormat right = new StringFormat();
                    right.Alignment = StringAlignment.Far;

                    #region Header

                    // Headings are bold. The first column's heading uses the key
                    // "VarenrStegkodeModelnr_" plus the company setting when the dictionary has
                    // that key; for example, a setting of 2 looks up "VarenrStegkodeModelnr_2".
                    // Otherwise the "ModelNo" label is used.
                    fonnt = new Font(fontFamily, fontSize, FontStyle.Bold);
                    if (!string.IsNullOrEmpty(companyInfo.VarenrStegkodeModelnr) && GlobalInfo.CountryLanguage.ContainsKey("VarenrStegkodeModelnr_" + companyInfo.VarenrStegkodeModelnr))
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["VarenrStegkodeModelnr_" + companyInfo.VarenrStegkodeModelnr],
                            fonnt, Brushes.Black, headerItemPointQuantity, left);
                    else
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["ModelNo"],
                                                fonnt, Brushes.Black, headerItemPointQuantity, left);

                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Description"],
                        fonnt, Brushes.Black, headerItemPoint, double_left);
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Unit"],
                        fonnt, Brushes.Black, headerItemLinesTop, quantity_left);
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Quantity"],
                       fonnt, Brushes.Black, qty, quantity_left);
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Price"],
                        fonnt, Brushes.Black, priceTop, priceFormat);
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Amount"],
                        fonnt, Brushes.Black, amountTop, right);

                    #endregion

                    #region ItemsLines

                    // countLine is the current row on this page and counts every row drawn: item
                    // starts, wrapped description parts, comments, discount, credit reference and
                    // totals. descriptionCountLine counts only the rows that are not item starts.
                    // So countLine minus descriptionCountLine gives how many sale lines this page
                    // drew.
                    int countLine = 0;
                    int descriptionCountLine = 0;

                    fonnt = new Font(fontFamily, fontSize);
                    StringFormat qtyQty = new StringFormat();
                    qtyQty.Alignment = StringAlignment.Far;
                    StringFormat col2 = new StringFormat();
                    col2.Alignment = StringAlignment.Center;

                    double creditCard = SalesHeader.Dankort;
                    double cash = SalesHeader.Kontant;
                    double creditCardAndCashTotal = creditCard + cash;
                    // The page's row limit is 35 minus one for each payment adjustment (33 to 35)
                    // when this is the last page by estimate, and 34 when more pages follow. These
                    // limits differ from the 31 to 33 used for the estimate.
                    int linesPerSheet = 35;

                    if (creditCard > 0 && cash > 0)
                    {
                        linesPerSheet--;
                    }
                    if (creditCardAndCashTotal != 0)
                    {
                        linesPerSheet--;
                    }
                    if (pageAntal > 1)
                    {
                        linesPerSheet = 34;
                    }

                    // The limit is checked only before an item starts. An item whose description
                    // and comment wrap can therefore carry countLine past linesPerSheet, and such
                    // an item is still drawn in full.
                    foreach (var item in SalesLinesList)
                    {
                        if (countLine >= linesPerSheet)
                            break;

                        // Row positions come from countLine: row 3 is drawn at y 236 + 22 * 3 =
                        // 302. Unit name and quantity are centred; price and amount are
                        // right-aligned.
                        PointF cp = new PointF(headerItemLinesTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        PointF qtyPoint = new PointF(qtyTopY + 10, fileTextBaseY + (firstColDownLineInc * countLine));
                        PointF pricePoint = new PointF(priceTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        PointF amount = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        e.Graphics.DrawString(
                            item.ItemNumber + "",
                       fonnt,
                            Brushes.Black,
                            lineColX,
                            fileTextBaseY + (firstColDownLineInc * countLine));
                        e.Graphics.DrawString(
                            item.UnitName, fonnt,
                            Brushes.Black,
                            cp,
                            col2);
                        // For weight units the stored quantity is shown divided by 1000, so 1250
                        // becomes 1.25 before NumberFormat formats it. Other units print the
                        // quantity as stored.
                        e.Graphics.DrawString(
                            item.UnitId != (int)UnitMainModel.Weight ? item.Quantity + "" :
                            (item.Quantity / decimal.Parse("1000")).NumberFormat(), fonnt, Brushes.Black, qtyPoint, col2);
                        e.Graphics.DrawString(
                            item.PriceAsIs.NumberFormat(),
                            fonnt, Brushes.Black,
                            pricePoint, qtyQty);
                        e.Graphics.DrawString(
                            item.TotalPriceAsIs.NumberFormat(),
                            fonnt, Brushes.Black,
                            amount, qtyQty);

                        // The description wraps at 36 characters. A line break found at index 1 to
                        // 36 ends the chunk there and is dropped; otherwise the first 36
                        // characters are cut off. The first chunk goes on the item's own row, and
                        // each later chunk moves down a row and counts as a description row.
                        // Example: an 80-character text without breaks prints as 36, 36 and 8
                        // characters on three rows.
                        var description = "";
                        description = item.Description;

                        int idx = 0;
                        string cutText = "";
                        int descriptionTakenLines = 0;
                        int Limit = 36;
                        while (description != "")
                        {
                            // IndexOf returns -1 when there is no break and 0 for a break at the
                            // very start. Neither counts as a cut point, so such text is cut by
                            // length instead, and a leading break stays inside the drawn chunk.
                            idx = description.IndexOf(Environment.NewLine);
                            if (idx > 0 && idx < Limit + 1)
                            {
                                cutText = description.Substring(0, idx);
                                description = description.Substring(idx + Environment.NewLine.Length);
                            }
                            else if (description.Length > Limit)
                            {
                                cutText = description.Substring(0, Limit);
                                description = description.Substring(Limit, description.Length - Limit);
                            }
                            else if (description.Length > 0)
                            {
                                cutText = description;
                                description = "";
                            }

                            if (cutText != "")
                            {
                                if (descriptionTakenLines > 0)
                                {
                                    countLine++;
                                    descriptionCountLine++;
                                }
                                e.Graphics.DrawString(cutText, fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));
                                descriptionTakenLines++;
                            }
                        }

                        // A comment adds one row below the description. A comment over 36
                        // characters is split once: the first 36 go on one row and all the rest on
                        // the next, with no further wrap. A 100-character comment therefore prints
                        // as 36 and 64 characters.
                        if (item.Comment != "")
                        {
                            countLine++;
                            descriptionCountLine++;
                            if (item.Comment.Length > 36)
                            {
                                e.Graphics.DrawString(item.Comment.Substring(0, 36), fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));
                                countLine++;
                                descriptionCountLine++;
                                e.Graphics.DrawString(item.Comment.Substring(36, item.Comment.Length - 36), fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));

                            }
                            else
                            {
                                e.Graphics.DrawString(item.Comment, fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));
                            }
                        }

                        e.Graphics.DrawString(
                           "",
                       fonnt,
                            Brushes.Black,
                            amountTopY,
                            fileTextBaseY + (firstColDownLineInc * countLine));
                        // Moves past the item's last row so the next item starts on a fresh row.
                        countLine++;
                    }
                    // The header discount takes one row below the items, and only while the row
                    // limit has not been reached. It shows the label with the percentage at x 210
                    // and the discount amount right-aligned at the price column. It counts as a
                    // non-item row.
                    if (SalesHeader.Discount != 0 && countLine < linesPerSheet)
                    {
                        descriptionCountLine++;
                        e.Graphics.DrawString(
                            GlobalInfo.CountryLanguage["Discount"] + SalesHeader.DiscountPercent.NumberFormat() + " %",
                            fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));

                        var disVal = new PointF(priceTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        e.Graphics.DrawString(
                            SalesHeader.Discount.NumberFormat(),
                            fonnt, Brushes.Black, disVal, qtyQty);
                        countLine++;
                    }

                    // A linked pair gets one reference row naming the other document's id. The
                    // lower id of the pair prints "CreditedinvoiceNote" with CreditId; the higher
                    // prints "CreditNoteOfinvoice" with CreditId.
                    if (SalesHeader.CreditId > 0 && SalesHeader.Id < SalesHeader.CreditId
                        && countLine < linesPerSheet)
                    {
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["CreditedinvoiceNote"] + SalesHeader.CreditId,
                            fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));
                        countLine++;
                        descriptionCountLine++;
                    }
                    else if (SalesHeader.CreditId > 0 && SalesHeader.Id > SalesHeader.CreditId && countLine < linesPerSheet)
                    {
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["CreditNoteOfinvoice"] + SalesHeader.CreditId,
                            fonnt, Brushes.Black, secondCol, fileTextBaseY + (firstColDownLineInc * countLine));
                        countLine++;
                        descriptionCountLine++;
                    }

                    // Totals are drawn only on a page that meets three conditions: it drew every
                    // remaining line (the drawn count equals SalesLinesList.Count before removal),
                    // its rows are within the limit, and it is the last page by estimate. Example:
                    // 10 short lines with no discount give countLine 10 and descriptionCountLine
                    // 0; 10 equals the list count, so the block follows.
                    if (SalesLinesList.Count() == (countLine - descriptionCountLine) && countLine <= linesPerSheet && pageAntal == 1)
                    {
                        // The totals block opens with a full-width rule at the current row. The
                        // item count goes at x 40 and the subtotal at x 770 on that same row.
                        e.Graphics.DrawLine(lineThick, firstCol, fileTextBaseY + (firstColDownLineInc * countLine), 790,
                                            fileTextBaseY + (firstColDownLineInc * countLine));
                        var totalQtyPoint = new PointF(lineColX, fileTextBaseY + (firstColDownLineInc * countLine));
                        // quantity_left is reused, and its Alignment is switched between Near and
                        // Far for the strings that follow. Each draw therefore depends on the last
                        // assignment before it.
                        quantity_left.Alignment = StringAlignment.Near;
                        e.Graphics.DrawString(
                            GlobalInfo.CountryLanguage["ItemQuantity"] + invoiceItemsQuantity,
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);

                        totalQtyPoint.X = amountTopY;
                        string subTotal = string.Empty;
                        // The label depends on companyInfo.Tax: "SubtotalNet" when it is false,
                        // "TotalinclVAT" when it is true. The value printed is Amount either way.
                        if (!companyInfo.Tax)
                        {
                            subTotal = GlobalInfo.CountryLanguage["SubtotalNet"];
                        }
                        else
                        {
                            subTotal = GlobalInfo.CountryLanguage["TotalinclVAT"];
                        }

                        e.Graphics.DrawString(subTotal + SalesHeader.Amount.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);

                        countLine++;
                        descriptionCountLine++;

                        totalQtyPoint = new PointF(lineColX, fileTextBaseY + (firstColDownLineInc * countLine));

                        quantity_left.Alignment = StringAlignment.Near;
                        // Total weight goes on the next row at the left, only when the header's
                        // Weight is non-zero. The VAT amount is always on that row, right-aligned
                        // at 770.
                        if (SalesHeader.Weight != 0)
                        {
                            e.Graphics.DrawString(
                                GlobalInfo.CountryLanguage["TotalWeight"] + SalesHeader.Weight.NumberFormat(), fonnt,
                                Brushes.Black, totalQtyPoint, quantity_left);
                        }

                        totalQtyPoint.X = amountTopY;
                        quantity_left.Alignment = StringAlignment.Far;
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["Vat"] + SalesHeader.VatAmount.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);

                        // This increment has no matching descriptionCountLine increment. After a
                        // totals block, countLine minus descriptionCountLine is therefore one more
                        // than the lines drawn, and Math.Min below keeps RemoveRange within the
                        // list. It also leaves one empty row, because each payment row below moves
                        // down before drawing.
                        countLine++;
                        totalQtyPoint = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));

                        // Each payment row is drawn only when its value is non-zero, on a new row
                        // right-aligned at 770. The order is cash, card, refund, credit, gift
                        // card.
                        if (SalesHeader.Kontant != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["Cash"] + SalesHeader.Kontant.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);
                        }

                        if (SalesHeader.Dankort != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            // The card row is named after the active payment whose Id matches the
                            // header's PaymentId. When none matches, the "Card" label is used.
                            string paymentName = GlobalInfo.ActivePayments.FirstOrDefault(x => x.Id == SalesHeader.PaymentId)?.Name ?? GlobalInfo.CountryLanguage["Card"];

                            e.Graphics.DrawString(paymentName + SalesHeader.Dankort.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);
                        }

                        if (SalesHeader.Refund != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["Refund"] + SalesHeader.Refund.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);
                        }

                        if (SalesHeader.CreditAmount != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["Credit"] + SalesHeader.CreditAmount.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);
                        }

                        // The gift-card amount is the value parsed from Kommentar2 before
                        // printing, not a header amount field.
                        if (giftCardAmount != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new PointF(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["GiftCard"] + giftCardAmount.NumberFormat(),
                            fonnt, Brushes.Black, totalQtyPoint, quantity_left);
                        }
                        // A closing row after the totals, counted on both counters so it is not
                        // taken as an item.
                        countLine++;
                        descriptionCountLine++;
                    }
                    // Removes the lines this page drew from the front of the list, so the next
                    // call starts at the first undrawn line. Example: with 40 short lines and a
                    // two-page estimate, page one has limit 34, draws 34 lines and removes them,
                    // leaving 6 for page two.
                    int topCount = countLine - descriptionCountLine;
                    var count = Math.Min(SalesLinesList.Count, topCount);
                    SalesLinesList.RemoveRange(0, count);
                    // With no sale lines, pageAntal never left 0. The page carries header data
                    // only and gets no page number. The decrement below takes pageAntal to -1, so
                    // HasMorePages is false and the QR block is skipped.
                    if (pageAntal > 0)
                    {
                        pageNumber++;
                        // The "n(total)" label goes at (740, 998) on every page unless the whole
                        // document is a single page. With two pages, page one shows 1(2) and page
                        // two shows 2(2).
                        if ((pageNumber == 1 && totalPages > pageNumber) || pageNumber > 1)
                            e.Graphics.DrawString(pageNumber.ToString() + "(" + totalPages.ToString() + ")",
                            fonnt, Brushes.Black, footerLinesTopY, appVersionTopY);
                        // On the last estimated page, when more than one tax rate is configured,
                        // the non-zero per-rate totals are joined into one line and drawn at y
                        // 1050. Each entry is the rate name, two spaces, the amount and eight
                        // trailing spaces. The rate name is found in GlobalInfo.Taxs by the TaxId
                        // key.
                        if (pageAntal == 1 && GlobalInfo.Taxs.Count > 1)
                        {
                            string taxBottom = "";
                            // bottom taxs
                            foreach (var tax in Taxs.Where(x => x.Value != 0))
                            {
                                taxBottom += GlobalInfo.Taxs.FirstOrDefault(x => x.Id == tax.Key).Name + "  " + tax.Value.NumberFormat() +
                                "        ";
                            }

                            e.Graphics.DrawString(taxBottom, fonnt, Brushes.Black, firstCol, lineSeparatorFileTextTop + firstColDownLineInc);

                        }
                    }
                    #endregion
                    // pageAntal drops by one per page, and another page is requested while it
                    // stays positive. The number of pages therefore follows the estimate made
                    // before printing, not the lines left in the list.
                    pageAntal--;

                    e.HasMorePages = pageAntal > 0;
                    // After the last estimated page, the fiscal QR code is drawn at (660, 1032) at
                    // one pixel per module. For an invoice with a terminal record, printFlatPay is
                    // set and one more page is requested; the branch at the top of the handler
                    // fills it.
                    if (pageAntal == 0)
                    {
                        PrintFiskalyQR(SalesHeader.IsTss, SalesHeader.FiskalySaleHeaderQR, 1, e, 660, 1032);

                        if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
                        {
                            if (flatPay?.Id > 0)
                            {
                                printFlatPay = true;

                                e.HasMorePages = true;
                            }
                        }
                    }
                }
            };
            // pd.Print() returns only after the handler has run for the last page. Flagging the
            // header as printed comes after that, so this run's copy label depends on IsPrinted as
            // it was loaded.
            pd.Print();
            // The printed flag is written to the sale table or the immediate-bilag table, chosen
            // by the header's InvoiceOrOrder. A failure shows a message box, and the event below
            // is still added.
            try
            {
                if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
                {
                    await _updateData.SaleHeaderIsPrintedAsync(SalesHeader.Id);
                }
                else
                {
                    await _updateData.ImmediateBilagHeaderIsPrintedAsync(SalesHeader.Id);
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }

            // AddEvent is async void, so it runs on without being awaited, and its own failures
            // are not caught here.
            AddEvent(SalesHeader, " print A4");

            SalesLinesList.Clear();
            SalesHeader = null;
            CustomerLine = null;
            pageNumber = 0;
            Taxs.Clear();
            totalPages = 0;
        }

        /// <summary>
        /// Builds the A4 layout as a PDF with PdfSharp, saves it as GlobalInfo.EvmeBexPdfPath
        /// followed by the header id and ".pdf", and returns that path. The id comes in as an int
        /// with no empty check. Returns "" when no header is found. It also returns "" when the
        /// sale has no lines, because the page loop never runs and nothing is saved; the header is
        /// still flagged as printed in that case.
        /// </summary>
        public static async Task<string> CreateSaleInvoicePDF(int BilagId, SupportedPrint supportedPrint)
        {
            GetData _getData = new GetData();
            UpdateData _updateData = new UpdateData();
            string pdfPath = "";
            SaleHeaderModel SalesHeader = null;
            List<SaleLineModel> SalesLinesList = new List<SaleLineModel>();
            CustomerModel CustomerLine = new CustomerModel();
            GlobalFunctions globalFunctions = new GlobalFunctions();
            int pageAntal = 0;
            int pageNumber = 0;
            int totalPages = 0;
            Dictionary<int, decimal> Taxs = new Dictionary<int, decimal>();

            if (supportedPrint == SupportedPrint.Invoice)
            {
                SaleHeaderModel saleHeader = await _getData.SaleHeaderAsync(BilagId);
                SalesHeader = saleHeader;
            }
            else if (supportedPrint == SupportedPrint.Order)
            {
                SaleHeaderModel saleHeader = await _getData.ImmediateBilagHeaderAsync(BilagId);
                SalesHeader = saleHeader;
            }
            else if (supportedPrint == SupportedPrint.LastSaved)
            {
                SaleHeaderModel saleHeader = await _getData.HeaderLastSavedAsync(GlobalInfo.ComputerId);
                SalesHeader = saleHeader;
            }
            if (SalesHeader == null)
            {
                return "";
            }

            CompanyModel companyInfo = new CompanyModel();
            var companyTask = await _getData.CompanyByIdAsync(SalesHeader.CompanyInformationId);

            if (SalesHeader.CompanyInformationId != GlobalInfo.CompanyInfo.Id)
            {
                CompanyModel company = await _getData.CompanyByIdAsync(SalesHeader.CompanyInformationId);
                companyInfo = company;
                MemoryStream CopmimageStream = null;
                if (companyInfo.ByteImage != null)
                {
                    CopmimageStream = new MemoryStream(companyInfo.ByteImage);
                    CopmimageStream.Seek(0, SeekOrigin.Begin);
                }
                companyInfo.Image = CopmimageStream;
            }
            else
            {
                companyInfo = GlobalInfo.CompanyInfo;
            }

            SalesLinesList.Clear();
            List<SaleLineModel> SalesLinesListPosPlus = new List<SaleLineModel>();

            #region Sales Lines
            if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                List<SaleLineModel> saleLines = await _getData.SaleLinesAsync(SalesHeader.Id);
                SalesLinesList = saleLines;
            }
            else
            {
                List<SaleLineModel> saleLines = await _getData.ImmediateBilagLinesAsync(SalesHeader.Id);
                SalesLinesList = saleLines;
            }
            #endregion

            CustomerModel customer = await _getData.CustomerByIdAsync(SalesHeader.CustomerLineId);
            CustomerLine = customer;
            decimal giftCardAmount = SalesHeader.Kommentar2.Return2DecimalFromText();
            int invoiceItemsQuantity = SalesLinesList.Sum(x => x.UnitQuantity);
            if (SalesLinesList != null && SalesLinesList.Count > 0)
            {
                double creditCard = SalesHeader.Dankort;
                double cash = SalesHeader.Kontant;
                double creditCardAndCashTotal = creditCard + cash;

                int LINES_PER_SIDE = 33;
                if (creditCard > 0 && cash > 0)
                {
                    LINES_PER_SIDE--;
                }

                if (creditCardAndCashTotal != 0)
                {
                    LINES_PER_SIDE--;
                }

                int descriptionOver36 = 0;
                foreach (var item in SalesLinesList)
                {
                    if (item.Description.Length > 36)
                    {
                        descriptionOver36 += (item.Description.Length - 1) / 36;
                    }

                    if (!string.IsNullOrWhiteSpace(item.Comment))
                    {
                        descriptionOver36++;
                        if (item.Comment.Length > 36)
                        {
                            descriptionOver36++;
                        }
                    }
                }

                pageAntal = ((SalesLinesList.Count() + descriptionOver36) / LINES_PER_SIDE + 1);
                totalPages = pageAntal;
                Taxs.Clear();
                foreach (var taxId in SalesLinesList.GroupBy(x => x.TaxId).Select(x => x.Key))
                {
                    Taxs.Add(taxId, SalesLinesList.Where(x => x.TaxId == taxId).Sum(x => x.TotalTaxValue));
                }
            }

            // flatPay starts as an empty model rather than null and is replaced by the stored
            // record only for invoices. The extra PDF page needs both an invoice header and
            // flatPay.Id above zero.
            FlatPaySaleHeaderModel flatPay = new FlatPaySaleHeaderModel();
            if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                FlatPaySaleHeaderModel saleLinesFlatPay = await _getData.FlatPaySaleHeaderAsync(SalesHeader.Id);
                flatPay = saleLinesFlatPay;
            }

            // The document is disposed when the using block ends. By then it has been saved inside
            // the loop and its path captured.
            using (PdfDocument document = new PdfDocument())
            {
                // Each pass draws one page, the same job a PrintPage call does when printing. The
                // loop ends when pageAntal reaches 0 after the last page, or at once when it
                // started at 0.
                while (SalesHeader?.Id > 0 && pageAntal > 0)
                {
                    #region Document
                    PdfPage pdfPage = document.AddPage();
                    // Each page gets a width of 827 and a height of 1169 in PdfSharp's point
                    // units, and every coordinate below lies within that extent.
                    pdfPage.Width = 827;
                    pdfPage.Height = 1169;
                    // A new XGraphics is opened for each page, and all drawing for that page goes
                    // through it.
                    var e = XGraphics.FromPdfPage(pdfPage);
                    int firstCol = 30;
                    int secondCol = 210;
                    int lineSeparatorFileTextTop = 1028;
                    // Differences from the printed layout: 14-point text instead of 12, the logo
                    // at y 30 in a 300 by 150 box, company text at x 40, and descriptions at x
                    // 200.
                    int companyImagePositionY = 30;
                    string fontFamily = "Times New Roman";
                    float fontSize = 14f;
                    int companyCol = 40;
                    int twoColumns = 550;
                    int firstColDown = 20;
                    int firstColDownLineInc = 22;
                    int fileTextBaseY = 236;
                    int lineColX = 40;
                    int descriptionCol = 200;
                    int headerItemLinesTopY = 520;
                    int qtyTopY = 590;
                    int priceTopY = 680;
                    int amountTopY = 770;
                    int footerLinesTopY = 740;
                    int appVersionTopY = 998;
                    XFont fonnt = new XFont(fontFamily, fontSize);
                    XPen lineThick = new XPen(XColor.FromArgb(0, 0, 0), 2);

                    // The heading rules here are derived from secondCol and fall at 216 and 232,
                    // so changing secondCol moves them.
                    e.DrawLine(lineThick, firstCol, secondCol + 6, 790, secondCol + 6);
                    e.DrawLine(lineThick, firstCol, secondCol + 22, 790, secondCol + 22);

                    #region Company

                    if (companyInfo.Image != null)
                    {
                        // The logo is decoded from the same companyInfo.Image stream on each page.
                        XImage image = XImage.FromStream(companyInfo.Image);
                        e.DrawImage(image, 220, companyImagePositionY, 300, 150);
                    }

                    e.DrawLine(lineThick, firstCol, lineSeparatorFileTextTop, 790, lineSeparatorFileTextTop);
                    e.DrawString(companyInfo.Navn,
                        fonnt, XBrushes.Black, companyCol, firstColDown + firstColDownLineInc);
                    e.DrawString(companyInfo.CombinationAdresse,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 2));
                    e.DrawString(companyInfo.Postnr + "  " + companyInfo.City,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 3));
                    e.DrawString(GlobalInfo.CountryLanguage["Phone"] + companyInfo.PhoneNumber,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 4));
                    e.DrawString(GlobalInfo.CountryLanguage["RegistrationNo"] + companyInfo.CVR,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 5));
                    e.DrawString(companyInfo.Hjemmeside,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 6));
                    e.DrawString(companyInfo.Email,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 7));
                    e.DrawString(companyInfo.Banknavn + "  " + companyInfo.Regnr + "  " + companyInfo.Kontonr,
                        fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 8));
                    if (GlobalInfo.CompanyInfo.CountryId == (int)SupportedCountries.Sweden)
                        e.DrawString("                                                     Kasse ID.: " + GlobalInfo.PosPlusBaseInfo.CashRegisterName,
                            fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 8));
                    else
                        e.DrawString("                                                     Kasse ID.: " + GlobalInfo.EvmeBexPosLicense,
                            fonnt, XBrushes.Black, companyCol, firstColDown + (firstColDownLineInc * 8));

                    // Footer text is split into lines after carriage returns are removed, and each
                    // line is drawn on its own row. Rows start one step below 1052 on a last page
                    // with several tax rates, and below 1030 otherwise. Two lines therefore land
                    // at 1074 and 1096 in the first case and at 1052 and 1074 in the second, which
                    // keeps them clear of the tax summary at 1052.
                    if (!string.IsNullOrWhiteSpace(GlobalInfo.CompanyInfo.ReceiptFoder))
                    {
                        string[] footerLines = GlobalInfo.CompanyInfo.ReceiptFoder.Replace("\r", "").Split('\n');
                        int footerY = pageAntal == 1 && GlobalInfo.Taxs.Count > 1 ? 1052 : 1030;
                        foreach (string footerLine in footerLines)
                        {
                            footerY += firstColDownLineInc;
                            e.DrawString(footerLine, fonnt, XBrushes.Black, companyCol, footerY);
                        }
                    }
                    #endregion

                    #region Customer

                    if (CustomerLine?.CustomerId > 0)
                    {
                        e.DrawString(GlobalInfo.CountryLanguage["CustomerNo"] + CustomerLine.CustomerId,
                            fonnt, XBrushes.Black, twoColumns, firstColDown + firstColDownLineInc);
                        e.DrawString(CustomerLine.Name,
                            fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 2));
                        e.DrawString(CustomerLine.Address,
                            fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 3));
                        e.DrawString(CustomerLine.PostalCode + " " + CustomerLine.City,
                            fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 4));
                        e.DrawString(GlobalInfo.CountryLanguage["RegistrationNo"] + CustomerLine.PersonalId,
                            fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 5));
                    }
                    if (!string.IsNullOrEmpty(SalesHeader.Kommentar2) && SalesHeader.Kommentar2.ReturnDecimalFromText() == 0)
                    {
                        e.DrawString(SalesHeader.Kommentar2 + GlobalInfo.CountryLanguage["No"] + SalesHeader.Id,
                            fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                    }
                    if (string.IsNullOrEmpty(SalesHeader.Kommentar2) || SalesHeader.Kommentar2.ReturnDecimalFromText() != 0)
                    {
                        if (SalesHeader.IsPrinted)
                        {
                            e.DrawString(GlobalInfo.CountryLanguage["CopyInvoiceNo"] + SalesHeader.Id,
                                fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                        }
                        else if (SalesHeader.CreditId > 0)
                        {
                            if (SalesHeader.Id < SalesHeader.CreditId)
                            {
                                e.DrawString(GlobalInfo.CountryLanguage["InvliceNo"] + SalesHeader.Id,
                                    fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                            }
                            else
                            {
                                e.DrawString(GlobalInfo.CountryLanguage["CreditNote"] + SalesHeader.Id,
                                    fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                            }
                        }
                        else if (GlobalInfo.Server != "T" && GlobalInfo.Server != "t")
                        {
                            e.DrawString(GlobalInfo.CountryLanguage["InvliceNo"] + SalesHeader.Id,
                                fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                        }
                        else
                        {
                            e.DrawString(GlobalInfo.CountryLanguage["SlipNo"] + SalesHeader.Id,
                                fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 6));
                        }
                    }
                    e.DrawString(GlobalInfo.CountryLanguage["Date"] + SalesHeader.Date.ToString().Substring(0, 10),
                        fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 7));
                    e.DrawString(GlobalInfo.CountryLanguage["ProcessedBy"] + SalesHeader.SalerName,
                        fonnt, XBrushes.Black, twoColumns, firstColDown + (firstColDownLineInc * 8));

                    #endregion

                    #region Header

                    var headerItemPointQuantity = new XPoint(lineColX, fileTextBaseY - 20);
                    var headerItemPoint = new XPoint(descriptionCol, fileTextBaseY - 20);
                    var headerItemLinesTop = new XPoint(headerItemLinesTopY, fileTextBaseY - 20);
                    var qty = new XPoint(qtyTopY, fileTextBaseY - 20);
                    var priceTop = new XPoint(priceTopY, fileTextBaseY - 20);
                    var amountTop = new XPoint(amountTopY, fileTextBaseY - 20);

                    XStringFormat left = new XStringFormat();
                    left.Alignment = XStringAlignment.Near;

                    XStringFormat double_left = new XStringFormat();
                    double_left.Alignment = XStringAlignment.Near;

                    XStringFormat quantity_left = new XStringFormat();
                    quantity_left.Alignment = XStringAlignment.Center;

                    XStringFormat priceFormat = new XStringFormat();
                    priceFormat.Alignment = XStringAlignment.Far;

                    XStringFormat right = new XStringFormat();
                    right.Alignment = XStringAlignment.Far;

                    fonnt = new XFont(fontFamily, fontSize, XFontStyleEx.Bold);
                    if (!string.IsNullOrEmpty(companyInfo.VarenrStegkodeModelnr) && GlobalInfo.CountryLanguage.ContainsKey("VarenrStegkodeModelnr_" + companyInfo.VarenrStegkodeModelnr))
                        e.DrawString(GlobalInfo.CountryLanguage["VarenrStegkodeModelnr_" + companyInfo.VarenrStegkodeModelnr],
                            fonnt, XBrushes.Black, headerItemPointQuantity, left);
                    else
                        e.DrawString(GlobalInfo.CountryLanguage["ModelNo"],
                            fonnt, XBrushes.Black, headerItemPointQuantity, left);

                    e.DrawString(GlobalInfo.CountryLanguage["Description"],
                        fonnt, XBrushes.Black, headerItemPoint, double_left);
                    e.DrawString(GlobalInfo.CountryLanguage["Unit"],
                        fonnt, XBrushes.Black, headerItemLinesTop, quantity_left);
                    e.DrawString(GlobalInfo.CountryLanguage["Quantity"],
                        fonnt, XBrushes.Black, qty, quantity_left);
                    e.DrawString(GlobalInfo.CountryLanguage["Price"],
                        fonnt, XBrushes.Black, priceTop, priceFormat);
                    e.DrawString(GlobalInfo.CountryLanguage["Amount"],
                        fonnt, XBrushes.Black, amountTop, right);
                    #endregion

                    #region ItemsLines

                    int countLine = 0;
                    int descriptionCountLine = 0;
                    fonnt = new XFont(fontFamily, fontSize);
                    XStringFormat qtyQty = new XStringFormat();
                    qtyQty.Alignment = XStringAlignment.Far;
                    XStringFormat col2 = new XStringFormat();
                    col2.Alignment = XStringAlignment.Center;
                    XStringFormat lineLeft = new XStringFormat();
                    lineLeft.Alignment = XStringAlignment.Near;

                    double creditCard = SalesHeader.Dankort;
                    double cash = SalesHeader.Kontant;
                    double creditCardAndCashTotal = creditCard + cash;
                    int linesPerSheet = 35;

                    if (creditCard > 0 && cash > 0)
                    {
                        linesPerSheet--;
                    }
                    if (creditCardAndCashTotal != 0)
                    {
                        linesPerSheet--;
                    }
                    if (pageAntal > 1)
                    {
                        linesPerSheet = 34;
                    }
                    // Item rows follow the printed loop, except that the quantity is right-aligned
                    // at 600 instead of centred, and text parts use Near formats at fixed points.
                    foreach (var item in SalesLinesList)
                    {
                        if (countLine >= linesPerSheet)
                            break;

                        XPoint itemPoint = new XPoint(lineColX, fileTextBaseY + (firstColDownLineInc * countLine));
                        XPoint cp = new XPoint(headerItemLinesTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        XPoint qtyPoint = new XPoint(qtyTopY + 10, fileTextBaseY + (firstColDownLineInc * countLine));
                        XPoint pricePoint = new XPoint(priceTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        XPoint amount = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));

                        e.DrawString(
                            item.ItemNumber + "",
                            fonnt,
                            XBrushes.Black,
                            itemPoint,
                            lineLeft);

                        e.DrawString(
                            item.PriceAsIs.NumberFormat(),
                            fonnt, XBrushes.Black,
                            pricePoint, qtyQty);

                        e.DrawString(
                            item.UnitName, fonnt,
                            XBrushes.Black,
                            cp,
                            col2);

                        e.DrawString(
                            item.UnitId != (int)UnitMainModel.Weight ? item.Quantity + "" :
                            (item.Quantity / decimal.Parse("1000")).NumberFormat(), fonnt, XBrushes.Black, qtyPoint, qtyQty);

                        e.DrawString(
                            item.TotalPriceAsIs.NumberFormat(), fonnt, XBrushes.Black, amount, qtyQty);

                        var description = "";
                        description = item.Description;

                        int idx = 0;
                        string cutText = "";
                        int descriptionTakenLines = 0;
                        int Limit = 36;
                        while (description != "")
                        {
                            idx = description.IndexOf(Environment.NewLine);
                            if (idx > 0 && idx < Limit + 1)
                            {
                                cutText = description.Substring(0, idx);
                                description = description.Substring(idx + Environment.NewLine.Length);
                            }
                            else if (description.Length > Limit)
                            {
                                cutText = description.Substring(0, Limit);
                                description = description.Substring(Limit, description.Length - Limit);
                            }
                            else if (description.Length > 0)
                            {
                                cutText = description;
                                description = "";
                            }

                            if (cutText != "")
                            {
                                if (descriptionTakenLines > 0)
                                {
                                    countLine++;
                                    descriptionCountLine++;
                                }

                                // Description parts are drawn at x 200 with the Near format.
                                // Wrapping, row counting and the comment split at 36 match the
                                // printed version.
                                XPoint xp = new XPoint(descriptionCol, fileTextBaseY + (firstColDownLineInc * countLine));
                                e.DrawString(cutText, fonnt, XBrushes.Black, xp, lineLeft);
                                descriptionTakenLines++;
                            }
                        }

                        if (item.Comment != "")
                        {
                            countLine++;
                            descriptionCountLine++;
                            XPoint xpy = new XPoint(descriptionCol, fileTextBaseY + (firstColDownLineInc * countLine));

                            if (item.Comment.Length > 36)
                            {
                                e.DrawString(item.Comment.Substring(0, 36),
                                    fonnt,
                                    XBrushes.Black, xpy, lineLeft);

                                countLine++;
                                descriptionCountLine++;
                                xpy = new XPoint(descriptionCol, fileTextBaseY + (firstColDownLineInc * countLine));
                                e.DrawString(item.Comment.Substring(36, item.Comment.Length - 36),
                                    fonnt, XBrushes.Black, xpy, lineLeft);
                            }
                            else
                            {
                                e.DrawString(item.Comment, fonnt, XBrushes.Black, xpy, lineLeft);
                            }
                        }

                        e.DrawString(
                         "",
                     fonnt,
                         XBrushes.Black,
                         amountTopY,
                         fileTextBaseY + (firstColDownLineInc * countLine));
                        countLine++;
                    }

                    if (SalesHeader.Discount != 0 && countLine < linesPerSheet)
                    {
                        descriptionCountLine++;
                        XPoint xpd = new XPoint(descriptionCol, fileTextBaseY + (firstColDownLineInc * countLine));
                        e.DrawString(
                            GlobalInfo.CountryLanguage["Discount"] + SalesHeader.DiscountPercent.NumberFormat() + " %",
                            fonnt, XBrushes.Black, xpd, lineLeft);

                        var disVal = new XPoint(priceTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        e.DrawString(
                            SalesHeader.Discount.NumberFormat(),
                            fonnt, XBrushes.Black, disVal, qtyQty);
                        countLine++;
                    }

                    if (SalesHeader.CreditId > 0 && SalesHeader.Id < SalesHeader.CreditId
                        && countLine < linesPerSheet)
                    {
                        XPoint xpy = new XPoint(descriptionCol, fileTextBaseY + (firstColDownLineInc * countLine));
                        e.DrawString(GlobalInfo.CountryLanguage["CreditedinvoiceNote"] + SalesHeader.CreditId,
                            fonnt, XBrushes.Black, xpy, lineLeft);
                        countLine++;
                        descriptionCountLine++;
                    }
                    else if (SalesHeader.CreditId > 0 && SalesHeader.Id > SalesHeader.CreditId && countLine < linesPerSheet)
                    {
                        XPoint xpy = new XPoint(descriptionCol, fileTextBaseY + (firstColDownLineInc * countLine));

                        e.DrawString(GlobalInfo.CountryLanguage["CreditNoteOfinvoice"] + SalesHeader.CreditId,
                            fonnt, XBrushes.Black, xpy, lineLeft);
                        countLine++;
                        descriptionCountLine++;
                    }

                    // The totals block is drawn under the same three conditions as on the printed
                    // page.
                    if (SalesLinesList.Count() == (countLine - descriptionCountLine) && countLine <= linesPerSheet && pageAntal == 1)
                    {
                        e.DrawLine(lineThick, firstCol, fileTextBaseY + (firstColDownLineInc * countLine), 790,
                                            fileTextBaseY + (firstColDownLineInc * countLine));
                        var totalQtyPoint = new XPoint(lineColX, fileTextBaseY + (firstColDownLineInc * countLine));
                        // qtyQty is switched to Near for the item count and back to Far for the
                        // right-aligned totals. It is created anew for each page, so the switching
                        // does not carry over.
                        qtyQty.Alignment = XStringAlignment.Near;
                        e.DrawString(
                            GlobalInfo.CountryLanguage["ItemQuantity"] + invoiceItemsQuantity,
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);
                        qtyQty.Alignment = XStringAlignment.Far;

                        totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        string subTotal = string.Empty;
                        if (!companyInfo.Tax)
                        {
                            subTotal = GlobalInfo.CountryLanguage["SubtotalNet"];
                        }
                        else
                        {
                            subTotal = GlobalInfo.CountryLanguage["TotalinclVAT"];
                        }

                        e.DrawString(subTotal + SalesHeader.Amount.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);

                        countLine++;
                        descriptionCountLine++;

                        totalQtyPoint = new XPoint(lineColX, fileTextBaseY + (firstColDownLineInc * countLine));
                        qtyQty.Alignment = XStringAlignment.Near;
                        if (SalesHeader.Weight != 0)
                        {
                            e.DrawString(
                                GlobalInfo.CountryLanguage["TotalWeight"] + SalesHeader.Weight.NumberFormat(), fonnt,
                                XBrushes.Black, totalQtyPoint, qtyQty);
                        }

                        totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                        qtyQty.Alignment = XStringAlignment.Far;
                        e.DrawString(GlobalInfo.CountryLanguage["Vat"] + SalesHeader.VatAmount.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);

                        // As in the printed version, this row is counted only in countLine. That
                        // leaves one blank row before the payment rows and one extra in topCount,
                        // which Math.Min trims.
                        countLine++;

                        if (SalesHeader.Kontant != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.DrawString(GlobalInfo.CountryLanguage["Cash"] + SalesHeader.Kontant.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);
                        }

                        if (SalesHeader.Dankort != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            string paymentName = GlobalInfo.ActivePayments.FirstOrDefault(x => x.Id == SalesHeader.PaymentId)?.Name ?? GlobalInfo.CountryLanguage["Card"];
                            e.DrawString(paymentName + SalesHeader.Dankort.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);
                        }

                        if (SalesHeader.Refund != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.DrawString(GlobalInfo.CountryLanguage["Refund"] + SalesHeader.Refund.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);
                        }

                        if (SalesHeader.CreditAmount != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.DrawString(GlobalInfo.CountryLanguage["Credit"] + SalesHeader.CreditAmount.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);
                        }

                        if (giftCardAmount != 0)
                        {
                            countLine++;
                            descriptionCountLine++;
                            totalQtyPoint = new XPoint(amountTopY, fileTextBaseY + (firstColDownLineInc * countLine));
                            e.DrawString(GlobalInfo.CountryLanguage["GiftCard"] + giftCardAmount.NumberFormat(),
                            fonnt, XBrushes.Black, totalQtyPoint, qtyQty);
                        }
                        countLine++;
                        descriptionCountLine++;
                    }
                    int topCount = countLine - descriptionCountLine;
                    var count = Math.Min(SalesLinesList.Count, topCount);
                    SalesLinesList.RemoveRange(0, count);

                    if (pageAntal > 0)
                    {
                        pageNumber++;
                        // The page label test uses pageAntal > 1 on page one. pageAntal still
                        // equals totalPages there, so the outcome matches the printed version.
                        if ((pageNumber == 1 && pageAntal > 1) || pageNumber > 1)
                            e.DrawString(pageNumber.ToString() + "(" + totalPages.ToString() + ")",
                            fonnt, XBrushes.Black, footerLinesTopY, appVersionTopY);

                        if (pageAntal == 1 && GlobalInfo.Taxs.Count > 1)
                        {
                            string taxBottom = "";
                            // bottom taxs
                            foreach (var tax in Taxs.Where(x => x.Value != 0))
                            {
                                taxBottom += GlobalInfo.Taxs.FirstOrDefault(x => x.Id == tax.Key).Name + "  " + tax.Value.NumberFormat() +
                                "        ";
                            }

                            // The tax summary is drawn at y 1052 (1030 plus one row), the row
                            // above the first footer line on such a page.
                            e.DrawString(taxBottom, fonnt, XBrushes.Black, companyCol, 1030 + firstColDownLineInc);
                        }
                    }
                    pageAntal--;

                    #endregion

                    #region QR Fiscal code

                    // On the last page, the fiscal QR goes through the XGraphics variant at (660,
                    // 1032). An invoice with a terminal record gets one more page, drawn from
                    // (300, 236) with e now pointing at the new page. The file is then saved and
                    // the page counters are reset.
                    if (pageAntal == 0)
                    {
                        PrintPDFFiskalyQR(SalesHeader.IsTss, SalesHeader.FiskalySaleHeaderQR, 1, e, 660, 1032);

                        if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString() && flatPay?.Id > 0)
                        {
                            PdfPage nextPage = document.AddPage();
                            nextPage.Width = 827;
                            nextPage.Height = 1169;
                            e = XGraphics.FromPdfPage(nextPage);
                            var nextCurPoint = new XPoint(descriptionCol + 100, fileTextBaseY);
                            PrintFlatPayPDF(e, nextCurPoint, fonnt, flatPay);
                        }
                        // The path is a plain concatenation, so EvmeBexPdfPath has to end with a
                        // folder separator for the file to land inside that folder.
                        pdfPath = GlobalInfo.EvmeBexPdfPath + SalesHeader?.Id + ".pdf";
                        document.Save(pdfPath);
                        pageNumber = 0;
                        totalPages = 0;
                    }

                    #endregion

                    #endregion
                }

                // Once the loop ends, the header is flagged as printed, so a later print of the
                // same sale gets the copy label.
                try
                {
                    if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
                    {
                        await _updateData.SaleHeaderIsPrintedAsync(SalesHeader.Id);

                    }
                    else
                    {
                        await _updateData.ImmediateBilagHeaderIsPrintedAsync(SalesHeader.Id);
                    }


                }
                catch (Exception ex)
                {
                    new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }

                // The event text " email PDF A4" tells this output apart from " print A4" and "
                // print 80mm".
                AddEvent(SalesHeader, " email PDF A4");

                SalesLinesList.Clear();
                SalesHeader = null;
                CustomerLine = null;


                return pdfPath;
            }
        }

        /// <summary>
        /// Prints one sale as a receipt on PrinterNameSmall, all on a single page because the
        /// handler never sets HasMorePages. Unlike PrintA4, a blank BilagId returns at once for
        /// every mode, LastSaved included. After printing, the method flags the header, posts the
        /// sale through SendInvoiceToPosPlusAndLog and logs the event.
        /// </summary>
        public static async void Print80(string BilagId, SupportedPrint supportedPrint)
        {
            if (string.IsNullOrWhiteSpace(BilagId))
                return;

            GetData _getData = new GetData();
            UpdateData _updateData = new UpdateData();
            AddData _addData = new AddData();
            PosPlusApi _posPlusApi = new PosPlusApi();
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = GlobalInfo.CompanyInfo.PrinterNameSmall;
            CompanyModel companyInfo = new CompanyModel();
            SaleHeaderModel salesHeader = null;
            List<SaleLineModel> SalesLinesList = new List<SaleLineModel>();
            CustomerModel customerModel = new CustomerModel();
            GlobalFunctions globalFunctions = new GlobalFunctions();
            Dictionary<int, decimal> Taxs = new Dictionary<int, decimal>();

            if (supportedPrint == SupportedPrint.Invoice)
            {
                SaleHeaderModel saleHeader = await _getData.SaleHeaderAsync(BilagId.ReturnIntFromText());
                salesHeader = saleHeader;
            }
            else if (supportedPrint == SupportedPrint.Order)
            {
                SaleHeaderModel saleHeader = await _getData.ImmediateBilagHeaderAsync(BilagId.ReturnIntFromText());
                salesHeader = saleHeader;
            }
            else if (supportedPrint == SupportedPrint.LastSaved)
            {
                SaleHeaderModel saleHeader = await _getData.HeaderLastSavedAsync(GlobalInfo.ComputerId);
                salesHeader = saleHeader;
            }
            if (salesHeader == null)
                return;
            if (salesHeader.CompanyInformationId != GlobalInfo.CompanyInfo.Id)
            {
                CompanyModel company = await _getData.CompanyByIdAsync(salesHeader.CompanyInformationId);
                companyInfo = company;
                MemoryStream CopmimageStream = null;
                if (companyInfo.ByteImage != null)
                {
                    CopmimageStream = new MemoryStream(companyInfo.ByteImage);
                    CopmimageStream.Seek(0, SeekOrigin.Begin);
                }
                companyInfo.Image = CopmimageStream;
            }
            else
            {
                companyInfo = GlobalInfo.CompanyInfo;
            }

            SalesLinesList.Clear();
            List<SaleLineModel> SalesLinesListPosPlus = new List<SaleLineModel>();
            if (salesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                List<SaleLineModel> saleLines = await _getData.SaleLinesAsync(salesHeader.Id);
                SalesLinesList = saleLines;
            }
            else
            {
                List<SaleLineModel> saleLines = await _getData.ImmediateBilagLinesAsync(salesHeader.Id);
                SalesLinesList = saleLines;
            }

            CustomerModel customer = await _getData.CustomerByIdAsync(salesHeader.CustomerLineId);

            customerModel = customer;
            decimal giftCardAmount = salesHeader.Kommentar2.Return2DecimalFromText();
            int invoiceItemsQuantity = SalesLinesList.Sum(x => x.UnitQuantity);
            if (SalesLinesList != null && SalesLinesList.Count > 0)
            {
                double creditCard = salesHeader.Dankort;
                double cash = salesHeader.Kontant;
                double creditCardAndCashTotal = creditCard + cash;

                int LINES_PER_SIDE = 33;
                if (creditCard > 0 && cash > 0)
                {
                    LINES_PER_SIDE--;
                }

                if (creditCardAndCashTotal != 0)
                {
                    LINES_PER_SIDE--;
                }

                int descriptionOver36 = 0;
                foreach (var item in SalesLinesList)
                {
                    if (item.Description.Length > 36)
                    {
                        descriptionOver36++;
                    }

                    if (!string.IsNullOrWhiteSpace(item.Comment))
                    {
                        descriptionOver36++;
                        if (item.Comment.Length > 36)
                        {
                            descriptionOver36++;
                        }
                    }
                }

                int pageAntal = ((SalesLinesList.Count() + descriptionOver36) / LINES_PER_SIDE + 1);
                // Taxs supplies the per-rate rows in the receipt's totals section.
                Taxs.Clear();
                foreach (var taxId in SalesLinesList.GroupBy(x => x.TaxId).Select(x => x.Key))
                {
                    Taxs.Add(taxId, SalesLinesList.Where(x => x.TaxId == taxId).Sum(x => x.TotalTaxValue));
                }
            }
            // flatpay starts as an empty model and is replaced by the stored record only for
            // invoices.
            FlatPaySaleHeaderModel flatpay = new FlatPaySaleHeaderModel();
            if (salesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                FlatPaySaleHeaderModel saleLinesFlatPay = await _getData.FlatPaySaleHeaderAsync(salesHeader.Id);
                flatpay = saleLinesFlatPay;
            }
            // All drawing is wrapped in one try. A failure while drawing shows a message box and
            // leaves the rest of the page undrawn, while pd.Print() still returns normally.
            pd.PrintPage += delegate (object sender, PrintPageEventArgs e)
            {
                try
                {
                    Font fonnt;
                    float fontSize = 9f;
                    string fontFamily = "Tahoma";
                    int firstColDownLineInc = 15;
                    int companyImagePositionY = 60;
                    // When a logo is present it is drawn at (10, 10) in a 300 by 200 box, and the
                    // text moves down to start at y 260 instead of 60. Errors while reading the
                    // image are swallowed, so the receipt still prints, with text from y 60.
                    try
                    {
                        if (companyInfo.Image != null)
                        {
                            using Image image = Image.FromStream(companyInfo.Image);
                            e.Graphics.DrawImage(image, 10, 10, 300, 200);
                            companyImagePositionY = 260;
                        }
                    }
                    catch (Exception)
                    { }
                    // Text runs down the left edge at x 8 in 9-point Tahoma, 15 units per row.
                    // customHeaderPoint serves as one moving cursor for the rest of the receipt.
                    var customHeaderPoint = new PointF(8, companyImagePositionY);
                    fonnt = new Font(fontFamily, fontSize);
                    e.Graphics.DrawString(companyInfo.Navn,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    e.Graphics.DrawString(companyInfo.CombinationAdresse,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    e.Graphics.DrawString(companyInfo.Postnr + "  " + companyInfo.City,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Phone"] + companyInfo.PhoneNumber,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["RegistrationNo"] + companyInfo.CVR,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    e.Graphics.DrawString(companyInfo.Hjemmeside,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    string documentTitle = "";
                    customHeaderPoint.X = 160;
                    // With a customer, the cursor goes back to the top and the customer block is
                    // drawn in a second column at x 160. Either way the cursor ends 90 below the
                    // start: six steps of 15 through the company rows, or five customer and phone
                    // steps plus one blank step. The rows that follow therefore line up.
                    if (customerModel?.CustomerId > 0)
                    {
                        customHeaderPoint.X = 160;
                        customHeaderPoint.Y = companyImagePositionY;
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["CustomerNo"] + customerModel.CustomerId.ToString(),
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(customerModel.Name,
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(customerModel.Address,
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(customerModel.PostalCode + " " + customerModel.City,
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.Y += firstColDownLineInc;
                        if (!string.IsNullOrWhiteSpace(customerModel.PhoneNo))
                        {
                            e.Graphics.DrawString(GlobalInfo.CountryLanguage["Phone"] + customerModel.PhoneNo,
                                fonnt, Brushes.Black, customHeaderPoint);
                        }
                        customHeaderPoint.Y += firstColDownLineInc;
                        customHeaderPoint.Y += firstColDownLineInc;
                    }
                    customHeaderPoint.X = 8;
                    // The title logic matches PrintA4, written out for each Kommentar2 case.
                    // isInvoice is cleared for copies and credit notes; their title prints at
                    // double size (18 point) and takes two extra rows. Invoices and text titles
                    // print at normal size.
                    bool isInvoice = true;
                    if (!string.IsNullOrEmpty(salesHeader.Kommentar2))
                    {
                        if (salesHeader.Kommentar2.ReturnDecimalFromText() == 0)
                        {
                            documentTitle = salesHeader.Kommentar2 + GlobalInfo.CountryLanguage["No"];
                        }
                        else
                        {
                            if (salesHeader.IsPrinted)
                            {
                                documentTitle = GlobalInfo.CountryLanguage["CopyInvoiceNo"];
                                isInvoice = false;
                            }
                            else if (salesHeader.CreditId > 0)
                            {
                                if (salesHeader.Id < salesHeader.CreditId)
                                {
                                    documentTitle = GlobalInfo.CountryLanguage["InvliceNo"];
                                }
                                else
                                {
                                    documentTitle = GlobalInfo.CountryLanguage["CreditNote"];
                                    isInvoice = false;
                                }
                            }
                            else
                            {
                                documentTitle = GlobalInfo.CountryLanguage["InvliceNo"];
                            }
                        }
                    }
                    else
                    {
                        if (salesHeader.IsPrinted)
                        {
                            documentTitle = GlobalInfo.CountryLanguage["CopyInvoiceNo"];
                            isInvoice = false;
                        }
                        else if (salesHeader.CreditId > 0)
                        {
                            if (salesHeader.Id < salesHeader.CreditId)
                            {
                                documentTitle = GlobalInfo.CountryLanguage["InvliceNo"];
                            }
                            else
                            {
                                documentTitle = GlobalInfo.CountryLanguage["CreditNote"];
                                isInvoice = false;
                            }
                        }
                        else
                        {
                            documentTitle = GlobalInfo.CountryLanguage["InvliceNo"];
                        }
                    }
                    customHeaderPoint.Y += firstColDownLineInc;
                    if (!isInvoice)
                    {
                        Font font80mm = new Font(fontFamily, fontSize * 2);
                        e.Graphics.DrawString(documentTitle + salesHeader.Id.ToString(),
                        font80mm, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.Y += firstColDownLineInc;
                        customHeaderPoint.Y += firstColDownLineInc;
                    }
                    else
                    {
                        e.Graphics.DrawString(documentTitle + salesHeader.Id.ToString(),
                            fonnt, Brushes.Black, customHeaderPoint);
                    }
                    // For Sweden, a receipt-number row with the header id and a row with the
                    // control unit serial from PosPlusBaseInfo are added.
                    if (GlobalInfo.CompanyInfo.CountryId == (int)SupportedCountries.Sweden)
                    {
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["ReceiptNumber"] + " " + salesHeader.Id.ToString(),
                                fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString("controlUnitSerial: " + GlobalInfo.PosPlusBaseInfo.ControlUnitSerial,
                                fonnt, Brushes.Black, customHeaderPoint);
                    }
                    // The credit link row uses the same lower/higher id rule as the A4 body,
                    // placed here among the header rows.
                    if (salesHeader.CreditId > 0 && salesHeader.Id < salesHeader.CreditId)
                    {
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["CreditedinvoiceNote"] + salesHeader.CreditId.ToString(),
                            fonnt, Brushes.Black, customHeaderPoint);
                    }
                    else if (salesHeader.CreditId > 0 && salesHeader.Id > salesHeader.CreditId)
                    {
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["CreditNoteOfinvoice"] + salesHeader.CreditId.ToString(),
                            fonnt, Brushes.Black, customHeaderPoint);
                    }
                    customHeaderPoint.Y += firstColDownLineInc;

                    // The date keeps the first 16 characters of the culture's date-time text. That
                    // is the date plus hours and minutes for a culture that writes them in that
                    // many characters.
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["Date"] + salesHeader.Date.ToString().Substring(0, 16),
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    e.Graphics.DrawString(GlobalInfo.CountryLanguage["ProcessedBy"] + salesHeader.SalerName,
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc;
                    if (GlobalInfo.CompanyInfo.CountryId == (int)SupportedCountries.Sweden)
                        e.Graphics.DrawString("Kasse ID.: " + GlobalInfo.PosPlusBaseInfo.CashRegisterName,
                                fonnt, Brushes.Black, customHeaderPoint);
                    else
                        e.Graphics.DrawString("Kasse ID.: " + GlobalInfo.EvmeBexPosLicense,
                                fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.X = 8;
                    // Separators are rows of dashes; the extra 3 and 2 units around them add a
                    // little space.
                    customHeaderPoint.Y += firstColDownLineInc + 3;
                    e.Graphics.DrawString("----------------------------------------------------------------------",
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += firstColDownLineInc + 2;
                    var priceFormat = new StringFormat();
                    priceFormat.Alignment = StringAlignment.Far;
                    string cutText = "";

                    #region Lines

                    // Each line prints in this order: the amount right-aligned at x 272 on the
                    // first row; the description wrapped at 30 characters by the same rule as the
                    // A4 loop; an optional comment split once at 30; then a row with quantity, " x
                    // " and unit price.
                    foreach (var item in SalesLinesList)
                    {
                        customHeaderPoint.Y += firstColDownLineInc;
                        customHeaderPoint.X = 272;
                        e.Graphics.DrawString(item.TotalPriceAsIs.NumberFormat(), fonnt, Brushes.Black, customHeaderPoint, priceFormat);
                        customHeaderPoint.X = 8;
                        cutText = item.Description;
                        int idx = 0;
                        string text = "";
                        int Limit = 30;
                        while (cutText != "")
                        {
                            idx = cutText.IndexOf(Environment.NewLine);
                            if (idx > 0 && idx < Limit + 1)
                            {
                                text = cutText.Substring(0, idx);
                                cutText = cutText.Substring(idx + Environment.NewLine.Length);
                            }
                            else if (cutText.Length > Limit)
                            {
                                text = cutText.Substring(0, Limit);
                                cutText = cutText.Substring(Limit, cutText.Length - Limit);
                            }
                            else if (cutText.Length > 0)
                            {
                                text = cutText;
                                cutText = "";
                            }

                            // Whitespace-only parts are not drawn. The cursor moves down only
                            // while non-blank text remains, so trailing blanks add no row.
                            if (!string.IsNullOrWhiteSpace(text))
                            {
                                e.Graphics.DrawString(text, fonnt, Brushes.Black, customHeaderPoint);
                            }
                            if (!string.IsNullOrWhiteSpace(cutText))
                            {
                                customHeaderPoint.Y += firstColDownLineInc;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(item.Comment))
                        {
                            customHeaderPoint.Y += firstColDownLineInc;
                            customHeaderPoint.X = 8;
                            if (item.Comment.Length > 30)
                            {
                                e.Graphics.DrawString(item.Comment.Substring(0, 30), fonnt, Brushes.Black, customHeaderPoint);
                                customHeaderPoint.Y += firstColDownLineInc;
                                customHeaderPoint.X = 8;
                                e.Graphics.DrawString(item.Comment.Substring(30, item.Comment.Length - 30), fonnt, Brushes.Black, customHeaderPoint);
                            }
                            else
                            {
                                e.Graphics.DrawString(item.Comment, fonnt, Brushes.Black, customHeaderPoint);
                            }
                        }
                        customHeaderPoint.Y += firstColDownLineInc;
                        customHeaderPoint.X = 8;
                        // Weight quantities are divided by 1000, as on the A4 page. Quantity 3 at
                        // price 20 prints as "3 x " followed by 20 as formatted by NumberFormat.
                        var qty = item.UnitId != (int)UnitMainModel.Weight ? item.Quantity + "" : (item.Quantity / decimal.Parse("1000")).NumberFormat();
                        var headerItemLines = qty + " x " + item.PriceAsIs.NumberFormat();
                        e.Graphics.DrawString(headerItemLines, fonnt, Brushes.Black, customHeaderPoint);
                    }

                    #endregion
                    customHeaderPoint.Y += firstColDownLineInc;
                    customHeaderPoint.X = 8;
                    // The discount row puts the label at x 8, the percentage at x 61 (8 + 53) and
                    // the amount right-aligned at x 260 (61 + 199), then moves down one row.
                    if (salesHeader.Discount != 0)
                    {
                        customHeaderPoint.X = 8;
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["Discount"], fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.X += 53;
                        e.Graphics.DrawString(salesHeader.DiscountPercent.NumberFormat() + " %", fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.X += 199;
                        e.Graphics.DrawString(" " + salesHeader.Discount.NumberFormat(),
                            fonnt, Brushes.Black, customHeaderPoint, priceFormat);
                        customHeaderPoint.Y += firstColDownLineInc;

                    }
                    customHeaderPoint.X = 8;
                    e.Graphics.DrawString("----------------------------------------------------------------------",
                         fonnt, Brushes.Black, customHeaderPoint);

                    customHeaderPoint.Y += firstColDownLineInc + 2;
                    // The total's label is "SubtotalNet" without tax and "Amount" with it,
                    // followed by the currency label. The amount is right-aligned at x 272.
                    var subTotal = string.Empty;
                    if (!companyInfo.Tax)
                    {
                        subTotal = GlobalInfo.CountryLanguage["SubtotalNet"];
                    }
                    else
                    {
                        subTotal = GlobalInfo.CountryLanguage["Amount"];
                    }
                    customHeaderPoint.Y += 2;
                    customHeaderPoint.X = 8;
                    e.Graphics.DrawString(subTotal + " " + GlobalInfo.CountryLanguage["Currency"],
                        fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.X = 272;
                    e.Graphics.DrawString(salesHeader.Amount.NumberFormat(), fonnt, Brushes.Black, customHeaderPoint, priceFormat);

                    customHeaderPoint.X = 8;


                    #region Taxes

                    // One row per tax rate in Taxs, including rates whose total is zero. The name
                    // comes from GlobalInfo.Taxs by TaxId.
                    foreach (var tax in Taxs)
                    {
                        customHeaderPoint.X = 8;
                        customHeaderPoint.Y += firstColDownLineInc;
                        e.Graphics.DrawString(
                            GlobalInfo.Taxs.FirstOrDefault(X => X.Id == tax.Key).Name + " ", fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.X = 272;
                        e.Graphics.DrawString(tax.Value.NumberFormat(),
                            fonnt, Brushes.Black, customHeaderPoint, priceFormat);
                    }

                    #endregion

                    #region Payment

                    // grandTotal is the cash and card payments added together. linesToSubtract
                    // starts at 4 and drops for each payment row drawn; the rows left over are
                    // added as empty space below, so the payment section always spans the same
                    // height. Example: cash alone draws one row and adds three empty ones.
                    double grandTotal = 0;
                    grandTotal += salesHeader.Kontant + salesHeader.Dankort;
                    customHeaderPoint.X = 8;
                    customHeaderPoint.Y += firstColDownLineInc;
                    customHeaderPoint.Y += 2;
                    int linesToSubtract = 4;

                    if (salesHeader.Kontant > 0)
                    {
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["Cash"] + " " + GlobalInfo.CountryLanguage["Currency"],
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.X = 272;
                        e.Graphics.DrawString(salesHeader.Kontant.NumberFormat(), fonnt, Brushes.Black, customHeaderPoint, priceFormat);
                        customHeaderPoint.X = 8;
                        customHeaderPoint.Y += firstColDownLineInc;
                        linesToSubtract--;
                    }
                    if (salesHeader.Dankort > 0)
                    {
                        string paymentName = GlobalInfo.ActivePayments.FirstOrDefault(x => x.Id == salesHeader.PaymentId)?.Name ?? GlobalInfo.CountryLanguage["Card"];
                        e.Graphics.DrawString(paymentName + " " + GlobalInfo.CountryLanguage["Currency"],
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.X = 272;
                        e.Graphics.DrawString(salesHeader.Dankort.NumberFormat(), fonnt, Brushes.Black, customHeaderPoint, priceFormat);
                        customHeaderPoint.X = 8;
                        customHeaderPoint.Y += firstColDownLineInc;
                        linesToSubtract--;
                    }

                    // A refund row appears only for a positive Amount when the paid total minus
                    // Amount is still above zero after Afrunding; for example, 100 paid against 95
                    // leaves 5. The value shown is the header's Refund field passed through
                    // Afrunding, not this difference.
                    if (salesHeader.Amount > 0 && globalFunctions.Afrunding((decimal)(grandTotal - salesHeader.Amount)) > 0)
                    {
                        e.Graphics.DrawString(GlobalInfo.CountryLanguage["Refund"] + " " + GlobalInfo.CountryLanguage["Currency"],
                            fonnt, Brushes.Black, customHeaderPoint);
                        customHeaderPoint.X = 272;
                        e.Graphics.DrawString(globalFunctions.Afrunding((decimal)salesHeader.Refund).NumberFormat(),
                            fonnt, Brushes.Black, customHeaderPoint, priceFormat);
                        customHeaderPoint.Y += firstColDownLineInc;
                        linesToSubtract--;
                    }

                    #endregion


                    // The gap holds the unused payment rows counted above, before the closing
                    // separator.
                    customHeaderPoint.Y += firstColDownLineInc + 1;
                    customHeaderPoint.Y += linesToSubtract * firstColDownLineInc;
                    customHeaderPoint.X = 8;
                    e.Graphics.DrawString("----------------------------------------------------------------------",
                         fonnt, Brushes.Black, customHeaderPoint);
                    customHeaderPoint.Y += 15;
                    customHeaderPoint.X = 8;
                    // The footer text is drawn as one string, so its own line breaks form its
                    // rows.
                    e.Graphics.DrawString(GlobalInfo.CompanyInfo.ReceiptFoder,
                       fonnt, Brushes.Black, customHeaderPoint);
                    int LinesQty = 0;
                    if (!string.IsNullOrWhiteSpace(GlobalInfo.CompanyInfo.ReceiptFoder))
                    {
                        LinesQty = GlobalInfo.CompanyInfo.ReceiptFoder.Split('\n').Length;
                    }
                    // The QR position is the cursor plus 15 * (5 + footer line count), with lines
                    // counted by splitting on line feeds. Three footer lines with the cursor at y
                    // 600 put the QR at 720; a blank footer counts as 0.
                    var curPointFiscal = (int)customHeaderPoint.Y + (firstColDownLineInc * (5 + LinesQty));

                    // The fiscal QR is drawn at two pixels per module at x 35, below the footer.
                    PrintFiskalyQR(salesHeader.IsTss, salesHeader.FiskalySaleHeaderQR, 2, e, 35, curPointFiscal);

                    // For an invoice with a terminal record, its receipt is drawn from the cursor
                    // as it stands after the footer. PrintFlatPay receives a copy of the point.
                    if (salesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
                    {
                        if (flatpay?.Id > 0)
                        {
                            customHeaderPoint.X = 8;
                            PrintFlatPay(e, customHeaderPoint, fonnt, flatpay);
                        }
                    }
                }
                catch (Exception ex)
                {
                    new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }
            };

            // After printing, the header is flagged and then, in the same try, the sale is posted.
            // If flagging fails, the post is skipped and the message box shows the error.
            pd.Print();


            try
            {
                if (salesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
                {
                    await _updateData.SaleHeaderIsPrintedAsync(salesHeader.Id);
                }
                else
                {
                    await _updateData.ImmediateBilagHeaderIsPrintedAsync(salesHeader.Id);
                }
                // SendInvoiceToPosPlusAndLog checks salesHeader.IsPrinted, which still holds the
                // value loaded before this print, since the update above receives only the id. The
                // post therefore runs only for a sale that had been printed before.
                await SendInvoiceToPosPlusAndLog(salesHeader, SalesLinesList);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
            AddEvent(salesHeader, " print 80mm");
        }

        /// <summary>
        /// Posts the sale lines through PosPlusApi, only for Sweden and only for a header whose
        /// IsPrinted is true. It sends the receipt number from the PosPlus header stored for this
        /// sale id, the lines as loaded for printing, and the sale date. An unsuccessful status
        /// shows a warning box. Returns whether the request succeeded, or false when skipped.
        /// </summary>
        private static async Task<bool> SendInvoiceToPosPlusAndLog(SaleHeaderModel saleHeader, List<SaleLineModel> SalesLinesList)
        {
            if (GlobalInfo.CompanyInfo.CountryId == (int)SupportedCountries.Sweden && saleHeader.IsPrinted)
            {
                GetData _getData = new GetData();
                UpdateData _updateData = new UpdateData();
                AddData _addData = new AddData();
                PosPlusApi _posPlusApi = new PosPlusApi();
                PosPlusSaleHeader posPlusSaleHeader = await _getData.PosPlusSaleHeaderByHeaderIdAsync(saleHeader.Id);
                HttpResponseModel httpResponseModel = await _posPlusApi.PostTransactionAsync(posPlusSaleHeader.ReceiptNumber, SalesLinesList, saleHeader.Date, false, saleHeader.IsPrinted, null);
                string content = httpResponseModel.Content;
                if (!httpResponseModel.IsSuccessStatusCode)
                {
                    new MessageBoxCustom("_Unable to contact Srv4pos server. [Try again]/[Cancel purchase]",
                        MessageType.Warning, MessageButtons.Ok).ShowDialog();
                }
                return httpResponseModel.IsSuccessStatusCode;
            }
            return false;
        }

        /// <summary>
        /// Draws the fiscal QR on a PDF page, only when isTssComputer is true and the QR text is
        /// not blank. The text is encoded at error-correction level H and rendered black on white
        /// with a quiet zone, at pixelsPerModule pixels per module. The bitmap is written to a PNG
        /// in memory for XImage and placed at (x, y) at its pixel size. Failures show a message box
        /// and leave the page without a QR.
        /// </summary>
        private static void PrintPDFFiskalyQR(bool isTssComputer, string fiskalySaleHeaderQR, int pixelsPerModule, XGraphics xGraphics, int x, int y)
        {
            if (!isTssComputer || string.IsNullOrWhiteSpace(fiskalySaleHeaderQR))
                return;

            try
            {
                var qrCodeGenerator = new QRCodeGenerator();
                var qrCodeData = qrCodeGenerator.CreateQrCode(fiskalySaleHeaderQR, QRCodeGenerator.ECCLevel.H);
                var qrCode = new QRCode(qrCodeData);
                Bitmap qrCodeImage = qrCode.GetGraphic(pixelsPerModule, Color.Black, Color.White, true);
                XRect rectangle = new XRect(x, y, qrCodeImage.Width, qrCodeImage.Height);
                MemoryStream ms = new MemoryStream();
                qrCodeImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                XImage image = XImage.FromStream(ms);
                xGraphics.DrawImage(image, rectangle);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom($"Fiskaly QR print error: {ex.Message}", MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }
        /// <summary>
        /// Printer version of the QR: same encoding, drawn directly onto the page Graphics at (x,
        /// y). The A4 page passes one pixel per module and the receipt two, so the receipt's code
        /// is twice the size.
        /// </summary>
        private static void PrintFiskalyQR(bool isTssComputer, string fiskalySaleHeaderQR, int pixelsPerModule, PrintPageEventArgs e, int x, int y)
        {
            if (!isTssComputer || string.IsNullOrWhiteSpace(fiskalySaleHeaderQR))
                return;

            try
            {
                QRCodeGenerator qrCodeGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrCodeGenerator.CreateQrCode(fiskalySaleHeaderQR, QRCodeGenerator.ECCLevel.H);
                QRCode qrCode = new QRCode(qrCodeData);
                Bitmap qrCodeImage = qrCode.GetGraphic(pixelsPerModule, Color.Black, Color.White, true);
                Rectangle rectangle = new System.Drawing.Rectangle(x, y, qrCodeImage.Width, qrCodeImage.Height);

                e.Graphics.DrawImage(qrCodeImage, rectangle);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom($"Fiskaly QR print error: {ex.Message}", MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Writes one event row for a print. Transaction id and amount come from the header, and
        /// the text is "Faktura" or Kommentar2 plus the given suffix, e.g. "Faktura print A4". For
        /// invoices the credit link is tested first, so a credited invoice logs as
        /// InvoiceCreditNoAndPrint even when reprinted; then an already printed header logs as a
        /// duplicate, and anything else as a plain print. Other headers log as FøloSedelPrint when
        /// Kommentar2 equals the enum name Følgeseddel, and as OrderPrint otherwise.
        /// </summary>
        private static async void AddEvent(SaleHeaderModel salesHeader, string text)
        {
            EventModel inv = new EventModel();
            inv.TransID = salesHeader.Id;
            inv.EventAmount = (decimal)salesHeader.Amount;

            if (salesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                inv.EventText = "Faktura" + text;

                if (salesHeader.CreditId > 0 && salesHeader.Id < salesHeader.CreditId)
                {
                    inv.EventTypeID = (int)EventType.InvoiceCreditNoAndPrint;
                }
                else if (salesHeader.IsPrinted)
                {
                    inv.EventTypeID = (int)EventType.InvoiceDuplicatePrint;
                }
                else
                {
                    inv.EventTypeID = (int)EventType.InvoicePrint;
                }
            }
            else
            {
                inv.EventText = salesHeader.Kommentar2 + text;

                if (salesHeader.Kommentar2 == InvoicePopupTextType.Følgeseddel.ToString())
                {
                    inv.EventTypeID = (int)EventType.FøloSedelPrint;
                }
                else
                {
                    inv.EventTypeID = (int)EventType.OrderPrint;
                }
            }
            AddData dataAccess = new AddData();
            await dataAccess.EventAsync(inv);
        }

        /// <summary>
        /// Prints a kitchen ticket on GlobalInfo.CompanyInfo.PrintKitchen listing the lines not yet
        /// flagged as printed. Header and lines are loaded as in the other paths. The method stops
        /// before printing when no unprinted line is left, and for orders it flags the lines after
        /// drawing.
        /// </summary>
        public static async void Print80Kitchen(string BilagId, SupportedPrint supportedPrint)
        {
            GetData _getData = new GetData();
            UpdateData _updateData = new UpdateData();

            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = GlobalInfo.CompanyInfo.PrintKitchen;
            List<SaleLineModel> SalesLinesList = new List<SaleLineModel>();
            CustomerModel CustomerLine = new CustomerModel();
            GlobalFunctions globalFunctions = new GlobalFunctions();
            Dictionary<int, decimal> Taxs = new Dictionary<int, decimal>();
            SaleHeaderModel SalesHeader = null;
            if (supportedPrint == SupportedPrint.Invoice)
            {
                SaleHeaderModel saleHeader = await _getData.SaleHeaderAsync(BilagId.ReturnIntFromText());
                SalesHeader = saleHeader;
            }
            else if (supportedPrint == SupportedPrint.Order)
            {
                SaleHeaderModel saleHeader = await _getData.ImmediateBilagHeaderAsync(BilagId.ReturnIntFromText());
                SalesHeader = saleHeader;
            }
            else if (supportedPrint == SupportedPrint.LastSaved)
            {
                SaleHeaderModel saleHeader = await _getData.HeaderLastSavedAsync(GlobalInfo.ComputerId);
                SalesHeader = saleHeader;
            }
            if (SalesHeader == null)
                return;

            CompanyModel companyInfo = new CompanyModel();
            var companyTask = await _getData.CompanyByIdAsync(SalesHeader.CompanyInformationId);


            // Company fields are copied one by one from the loaded company into a fresh model,
            // with the logo bytes wrapped in a new stream. When the company is not found, the
            // model stays empty.
            if (companyTask != null)
            {
                MemoryStream CopmimageStream = null;
                if (companyTask.ByteImage != null)
                {
                    CopmimageStream = new MemoryStream(companyTask.ByteImage);
                    CopmimageStream.Seek(0, SeekOrigin.Begin);
                }
                companyInfo.Image = CopmimageStream;
                companyInfo.CountryId = companyTask.CountryId;
                companyInfo.Navn = companyTask.Navn;
                companyInfo.Adresse = companyTask.CombinationAdresse;
                companyInfo.Postnr = companyTask.Postnr;
                companyInfo.City = companyTask.City;
                companyInfo.CVR = companyTask.CVR;
                companyInfo.Hjemmeside = companyTask.Hjemmeside;
                companyInfo.Email = companyTask.Email;
                companyInfo.Banknavn = companyTask.Banknavn;
                companyInfo.Regnr = companyTask.Regnr;
                companyInfo.Kontonr = companyTask.Kontonr;
                companyInfo.ReceiptFoder = companyTask.ReceiptFoder;
                companyInfo.VarenrStegkodeModelnr = companyTask.VarenrStegkodeModelnr;
                companyInfo.Tax = companyTask.Tax;
                companyInfo.SerialPortOfBlueTooth = companyTask.SerialPortOfBlueTooth;
                companyInfo.PhoneNumber = companyTask.PhoneNumber;
            }


            SalesLinesList.Clear();
            List<SaleLineModel> SalesLinesListPosPlus = new List<SaleLineModel>();
            #region Sales Lines
            if (SalesHeader.InvoiceOrOrder == SupportedPrint.Invoice.ToString())
            {
                List<SaleLineModel> saleLines = await _getData.SaleLinesAsync(SalesHeader.Id);
                SalesLinesList = saleLines;
            }
            else
            {
                List<SaleLineModel> saleLines = await _getData.ImmediateBilagLinesAsync(SalesHeader.Id);
                SalesLinesList = saleLines;
            }
            #endregion
            // A list with no unprinted line, an empty list included, ends the method here.
            if (SalesLinesList?.Where(x => x.IsPrinted == false).Count() == 0)
                return;

            CustomerModel customer = await _getData.CustomerByIdAsync(SalesHeader.CustomerLineId);

            // The customer is copied with null text fields turned into empty strings. With no
            // customer, CustomerLine stays a new empty model; the handler reads it for the name
            // and the closing comment.
            CustomerLine = new CustomerModel();
            if (customer != null)
            {
                CustomerLine.CustomerId = customer.CustomerId;
                CustomerLine.Name = customer.Name ?? string.Empty;
                CustomerLine.Address = customer.Address ?? string.Empty;
                CustomerLine.City = customer.City ?? string.Empty;
                CustomerLine.PostalCode = customer.PostalCode ?? string.Empty;
                CustomerLine.PhoneNo = customer.PhoneNo ?? string.Empty;
                CustomerLine.PersonalId = customer.PersonalId ?? string.Empty;
                CustomerLine.WebSite = customer.WebSite ?? string.Empty;
                CustomerLine.Comment = customer.Comment ?? string.Empty;
                CustomerLine.MaxCredit = customer.MaxCredit;
                CustomerLine.Email = customer.Email ?? string.Empty;
                CustomerLine.Comment = customer.Comment ?? string.Empty;
            }

            if (SalesLinesList.Count > 0)
            {
                int LINES_PER_SIDE = 33;

                int descriptionOver36 = 0;
                foreach (var item in SalesLinesList)
                {
                    if (item.Description.Length > 36)
                    {
                        descriptionOver36++;
                    }

                    if (!string.IsNullOrWhiteSpace(item.Comment))
                    {
                        descriptionOver36++;
                        if (item.Comment.Length > 36)
                        {
                            descriptionOver36++;
                        }
                    }
                }

                int PAGE_ANTAL = (SalesLinesList.Count + descriptionOver36) / LINES_PER_SIDE + 1;
                Taxs.Clear();
                foreach (var taxId in SalesLinesList.GroupBy(x => x.TaxId).Select(x => x.Key))
                {
                    Taxs.Add(taxId, SalesLinesList.Where(x => x.TaxId == taxId).Sum(x => x.TotalTaxValue));
                }
            }

            // The handler is async, and all drawing runs before its single await at the end.
            // PrintDocument gets the finished page when the handler reaches that await, and the
            // line update completes afterwards, so pd.Print() can return before the lines are
            // flagged.
            pd.PrintPage += async delegate (object sender, PrintPageEventArgs e)
            {
                try
                {
                    // Checked again inside the handler; the page stays blank when nothing is
                    // unprinted.
                    if (SalesLinesList.Where(x => x.IsPrinted == false).Count() == 0)
                        return;

                    string fontFamily = "Tahoma";
                    float fontSize60 = 60;
                    int firstColDownLineInc = 30;
                    PointF pooint = new PointF(89, 50);
                    var fonnt = new Font(fontFamily, fontSize60);
                    // The ticket number is drawn in 60-point text at (89, 50). For an online order
                    // it is GetLast(2) of the part of Kommentar before the first '|'. For a
                    // customer named T1 to T10 it is the name itself. Otherwise it is GetLast(2)
                    // of the header id. The pattern ^T([1-9]|10)$ matches T1, T9 and T10, but not
                    // T0, T11 or t1.
                    if (SalesHeader.Kommentar2 == "Online order")
                    {
                        e.Graphics.DrawString(
                            SalesHeader.Kommentar.Split('|')[0].GetLast(2),
                            fonnt,
                            Brushes.Black,
                            pooint);
                    }
                    else if (customer != null && Regex.IsMatch(customer.Name ?? "", @"^T([1-9]|10)$"))
                    {
                        e.Graphics.DrawString(
                            customer.Name,
                            fonnt,
                            Brushes.Black,
                            pooint);
                    }
                    else
                    {
                        e.Graphics.DrawString(
                            SalesHeader.Id.ToString().GetLast(2),
                            fonnt,
                            Brushes.Black,
                            pooint);
                    }

                    // Below it, in 16 point at (8, 150), come the customer name, a colon and the
                    // first '|'-separated part of Kommentar. Both branches draw the same text.
                    pooint.Y = 150;
                    fontSize60 = 12;
                    fonnt = new Font(fontFamily, 16);
                    pooint.X = 8;
                    if (SalesHeader.Kommentar2 == "Online order")
                    {
                        e.Graphics.DrawString(
                            CustomerLine.Name + ": " + SalesHeader.Kommentar.Split('|')[0],
                            fonnt,
                            Brushes.Black,
                            pooint);
                    }
                    else
                    {
                        e.Graphics.DrawString(
                            CustomerLine.Name + ": " + SalesHeader.Kommentar.Split('|')[0],
                            fonnt,
                            Brushes.Black,
                            pooint);
                    }

                    pooint.Y += firstColDownLineInc;

                    // fontSize60 was set to 12 above, so the remaining text is 12-point, one row
                    // every 30 units.
                    fonnt = new Font(fontFamily, fontSize60);

                    e.Graphics.DrawString("Dato: " + SalesHeader.Date.ToString().Substring(0, 16),
                            fonnt, Brushes.Black, pooint);
                    pooint.Y += firstColDownLineInc;

                    // The payment line depends on IsOrderPayedInWPBoolean, with one fixed text for
                    // paid and one for unpaid.
                    if (SalesHeader.IsOrderPayedInWPBoolean)
                    {
                        e.Graphics.DrawString("Kunden har betalt online",
                            fonnt, Brushes.Black, pooint);
                    }
                    else
                    {
                        e.Graphics.DrawString("Kunden har ikke betalt",
                            fonnt, Brushes.Black, pooint);
                    }

                    pooint.Y += firstColDownLineInc;
                    e.Graphics.DrawString("----------------------------------------------------------------------",
                            fonnt, Brushes.Black, pooint);
                    pooint.Y += 2;

                    var priceFormat = new StringFormat();
                    priceFormat.Alignment = StringAlignment.Far;
                    string cutText = "";
                    pooint.X = 8;
                    // Only unprinted lines are listed. A line with a positive quantity reads
                    // quantity, " x ", item number, two spaces and description; any other line
                    // shows just the item number. Text over 47 characters is cut into 47-character
                    // rows, each drawn after moving down: 100 characters give 47, 47 and 6, and
                    // exactly 94 give two full rows.
                    foreach (var item in SalesLinesList.Where(x => x.IsPrinted == false).ToList())
                    {
                        if (item.Quantity > 0)
                            cutText = (item.Quantity + " x " + item.ItemNumber + "  " +
                                        item.Description);
                        else
                            cutText = item.ItemNumber + "";
                        if (cutText.Length > 47)
                        {
                            while (cutText.Length > 47)
                            {
                                pooint.Y += firstColDownLineInc;
                                e.Graphics.DrawString(
                               cutText.Substring(0, 47), fonnt, Brushes.Black, pooint);
                                cutText = cutText.Substring(47, cutText.Length - 47);
                                if (cutText.Length <= 47)
                                {
                                    pooint.Y += firstColDownLineInc;
                                    e.Graphics.DrawString(
                                   cutText, fonnt, Brushes.Black, pooint);
                                }
                            }
                        }
                        else
                        {
                            pooint.Y += firstColDownLineInc;
                            e.Graphics.DrawString(
                              cutText, fonnt, Brushes.Black, pooint);
                        }


                        // A comment is wrapped the same way, on rows below its line.
                        if (!string.IsNullOrEmpty(item.Comment))
                        {
                            cutText = item.Comment;
                            if (cutText.Length > 47)
                            {
                                while (cutText.Length > 47)
                                {
                                    pooint.Y += firstColDownLineInc;
                                    e.Graphics.DrawString(
                                   cutText.Substring(0, 47), fonnt, Brushes.Black, pooint);
                                    cutText = cutText.Substring(47, cutText.Length - 47);
                                    if (cutText.Length <= 47)
                                    {
                                        pooint.Y += firstColDownLineInc;
                                        e.Graphics.DrawString(
                                       cutText, fonnt, Brushes.Black, pooint);
                                    }
                                }
                            }
                            else
                            {
                                pooint.Y += firstColDownLineInc;
                                e.Graphics.DrawString(
                               cutText, fonnt, Brushes.Black, pooint);
                            }
                        }

                    }
                    pooint.Y += firstColDownLineInc;

                    e.Graphics.DrawString("----------------------------------------------------------------------",
                            fonnt, Brushes.Black, pooint);
                    pooint.Y += firstColDownLineInc;
                    // The customer's comment, when not blank, closes the ticket below the second
                    // separator.
                    if (!string.IsNullOrWhiteSpace(CustomerLine.Comment))
                    {
                        e.Graphics.DrawString(CustomerLine.Comment,
                        fonnt, Brushes.Black, pooint);
                    }

                    // Marks the lines of an order as printed once the page has been drawn; a
                    // receipt's lines are not kept as printed. A failure goes to the catch and
                    // shows a message.
                    if (SalesHeader.InvoiceOrOrder != SupportedPrint.Invoice.ToString())
                        await _updateData.ImmediateBilagLineIsPrintedAsync(SalesHeader.Id);
                }
                catch (Exception ex)
                {
                    new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }
            };
            pd.Print();
        }

        /// <summary>
        /// Prints the Z report for one reconciliation id on PrinterNameSmall. The report arrives as
        /// JSON text, and its Lines are drawn one per row, 30 units apart, in bold 11-point
        /// Consolas after the register id row. Errors while loading, parsing or printing land in
        /// the catch and show a message box. A blank report prints only the register id.
        /// </summary>
        public static async Task Print_Z(int kasseAfstemningId)
        {
            try
            {
                GetData _getData = new GetData();
                string zReportLines = await _getData.KasseAfstemningZReportAsync(kasseAfstemningId);
                PrintDocument pdGetTotal = new PrintDocument();
                pdGetTotal.PrinterSettings.PrinterName = GlobalInfo.CompanyInfo.PrinterNameSmall;
                pdGetTotal.PrintPage += (object sender, PrintPageEventArgs e) =>
                {
                    string fontFamilyGetTotal = "Consolas";
                    float fontSize = 11f;
                    int lineSpacing = 30;
                    PointF pooint = new PointF(8, 60);
                    Font fonnt = new Font(fontFamilyGetTotal, fontSize, FontStyle.Bold);
                    pooint.Y += lineSpacing;
                    // Country 2 prints EvmeBexPosId as the register id here. Other countries
                    // print the licence value.
                    if (GlobalInfo.CompanyInfo.CountryId == (int)SupportedCountries.Sweden)
                        e.Graphics.DrawString("Kasse ID.: " + GlobalInfo.CompanyInfo.EvmeBexPosId, fonnt, Brushes.Black,
                            pooint);
                    else
                        e.Graphics.DrawString("Kasse ID.: " + GlobalInfo.EvmeBexPosLicense, fonnt, Brushes.Black,
                            pooint);

                    if (!string.IsNullOrWhiteSpace(zReportLines))
                    {
                        var zReport = JsonConvert.DeserializeObject<JsonDataModel>(zReportLines);
                        var firstColText = 32; // how many chars in first col
                        foreach (string item in zReport.Lines)
                        {
                            pooint.Y += lineSpacing;
                            var space = new string(' ', (firstColText - item.Length > 0 ? firstColText - item.Length : 1));
                            var text = item.Replace("|", space);
                            e.Graphics.DrawString(
                                text,
                                fonnt, Brushes.Black, pooint);
                        }
                    }
                };
                pdGetTotal.Print();
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Prints an online order's kitchen ticket by passing the number to Print80Kitchen as an
        /// order.
        /// </summary>
        public static void PrintOnlineOrder(int bilagnr)
        {

            try
            {
                Print80Kitchen(bilagnr.ToString(), SupportedPrint.Order);
            }
            catch (Exception err)
            {
                new MessageBoxCustom(err.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Prints card-terminal output on PrinterNameSmall. A print request (result3) takes
        /// precedence and prints its plain text as one job named "Z". Otherwise the receipts of the
        /// given result are printed, and only those in text format.
        /// </summary>
        public static void TerminalPrint(Verifone.Vim.Api.Results.TransactionResult result1, Verifone.Vim.Api.Results.TransactionFailureResult result2, PrintRequestData result3)
        {
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = GlobalInfo.CompanyInfo.PrinterNameSmall;
            string fontFamily = "Tahoma";
            float fontSize = 12f;
            PointF curPoint = new PointF(8, 60);
            Font font = new Font(fontFamily, fontSize);
            try
            {
                List<Receipt> Recipts = new List<Receipt>();
                // result2 is checked after result1, so when both are given the failure result's
                // receipts replace the transaction result's.
                if (result1 != null)
                {
                    Recipts = result1.Receipts;
                }
                if (result2 != null)
                {
                    Recipts = result2.Receipts;
                }
                if (result3 != null)
                {
                    pd.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                    {
                        // curPoint is shared with the receipt handlers and reset before each draw,
                        // so text always starts at (8, 60).
                        curPoint = new PointF(8, 60);
                        e.Graphics.DrawString(result3.Content.Text.PlainText, font, Brushes.Black, curPoint);
                    };
                    pd.DocumentName = "Z";
                    pd.Print();
                }
                else
                {
                    int merchantReceiptNumber = 0;

                    foreach (Receipt receipt in Recipts)
                    {
                        ReceiptDocumentType ReceiptType = receipt.DocumentType;


                        Boolean signature = receipt.SignatureRequired;

                        ReceiptContent content = receipt.Content;
                        if (content.Format == ReceiptFormatType.Text)
                        {
                            ContentText text1 = content.Text;
                            string t = text1.PlainText;
                            // Each receipt prints as its own print job on a document of its own,
                            // named with a running number.
                            PrintDocument receiptDocument = new PrintDocument();
                            receiptDocument.PrinterSettings.PrinterName = pd.PrinterSettings.PrinterName;
                            receiptDocument.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                            {
                                curPoint = new PointF(8, 60);
                                e.Graphics.DrawString(t, font, Brushes.Black, curPoint);
                            };
                            merchantReceiptNumber++;
                            receiptDocument.DocumentName = "Dankort_" + merchantReceiptNumber.ToString();
                            receiptDocument.Print();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom("Exception Occured While Printing:  " + ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Draws the stored terminal response onto a printer page. For TerminalId 3 or 4 the
        /// response is JSON, and its cardholder receipt lines are drawn 15 units apart after a
        /// 65-unit gap. For the VerifoneP400 id the raw response is drawn as one string; other ids
        /// draw nothing. curPoint is a struct passed by value, so the caller's point does not move.
        /// Errors such as JSON that does not parse show a message box.
        /// </summary>
        private static void PrintFlatPay(PrintPageEventArgs e, PointF curPoint, Font font, FlatPaySaleHeaderModel flatpay)
        {
            try
            {
                if (flatpay?.Id > 0)
                {
                    var terminalId = GlobalInfo.CompanyInfo.TerminalId;
                    if (terminalId >= 3 && terminalId <= 4)
                    {
                        var responseReceipt = JsonConvert.DeserializeObject<FlatPayConnectTransactionResponseModel>(flatpay.FlatpayResponse);
                        curPoint.Y += 65;
                        foreach (var line in responseReceipt.CardholderReceipt)
                        {
                            curPoint.Y += 15f;
                            e.Graphics.DrawString(line, font, Brushes.Black, curPoint);
                        }
                    }
                    else if (GlobalInfo.CompanyInfo.TerminalId == (int)Common.SupportedTerminals.VerifoneP400)
                    {
                        curPoint.Y += 15f;
                        e.Graphics.DrawString(flatpay.FlatpayResponse, font, Brushes.Black, curPoint);
                    }
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// PDF version. Terminal 1 stores plain text, printed line by line; the others a JSON
        /// response, whose cardholder receipt lines are printed.
        /// </summary>
        private static void PrintFlatPayPDF(XGraphics e, XPoint curPoint, XFont font, FlatPaySaleHeaderModel flatpay)
        {
            try
            {
                if (flatpay != null)
                {
                    // The choice depends on TerminalId alone. The VerifoneP400 id splits the raw
                    // text on CRLF or LF; every other id parses JSON, so ids that PrintFlatPay
                    // skips are parsed here, and a parse failure ends in the message box. Each
                    // line is drawn 15 points below the previous one.
                    var receiptLines = GlobalInfo.CompanyInfo.TerminalId == (int)Common.SupportedTerminals.VerifoneP400
                        ? flatpay.FlatpayResponse.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList()
                        : JsonConvert.DeserializeObject<FlatPayConnectTransactionResponseModel>(flatpay.FlatpayResponse).CardholderReceipt;
                    foreach (var line in receiptLines)
                    {
                        curPoint.Y += 15;
                        e.DrawString(line, font, PdfSharp.Drawing.XBrushes.Black, curPoint);
                    }
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        private static void PrintMobilPay(int headerId)
        {

        }
    }
}
