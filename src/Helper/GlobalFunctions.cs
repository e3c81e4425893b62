/*
 * Gathers shared helpers for the application: cash rounding by company country, bundle-offer
 * discounts, e-mail checking and sending of invoice PDFs, machine setup commands, clock and
 * hardware queries, image resizing and conversion, default user rights, and accounting exports to
 * PDF and CSV. Most methods read settings from the static GlobalInfo, such as company info,
 * country and language strings. Data is fetched through one GetData instance per object, created
 * on first use. TestOffer keeps running offer counts in offerList from call to call until
 * ResetOfferInfo clears them, so the calls for one sale must come in order. GetSalesForAccounting
 * groups account rows for CreateAccountingPDF, while CreateAccountantCsv writes the same rows
 * ungrouped. Many methods catch their own errors, show them in a MessageBoxCustom dialog and
 * return a neutral value such as 0, null or an empty result.
 */
using Newtonsoft.Json;
using Ixbenix.Enums;
using Ixbenix.Models;
using Ixbenix.Models.Fiskaly;
using Ixbenix.Repository;
using Ixbenix.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.Mail;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Bitmap = System.Drawing.Bitmap;
using Encoder = System.Drawing.Imaging.Encoder;
using EncoderParameter = System.Drawing.Imaging.EncoderParameter;
using EncoderParameters = System.Drawing.Imaging.EncoderParameters;
using Image = System.Drawing.Image;
using ImageCodecInfo = System.Drawing.Imaging.ImageCodecInfo;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Ixbenix.Helper
{
    /// <summary>
    /// Derives from UserControl, yet nothing here draws anything or binds to it. State such as the
    /// lazily created GetData, the offer list and the e-mail invalid flag lives per instance, so
    /// separate instances keep separate offer progress.
    /// </summary>
    class GlobalFunctions : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created on first use by TestOffer, CreateAndSendEmailPDF, GetFiskalySetting,
        /// GetSalesForAccounting and CreateAccountantCsv, then reused by later calls on the same
        /// instance.
        /// </summary>
        private GetData _getData;
        private UpdateData _updateData;
        /// <summary>
        /// Set by DomainMapper during the Regex.Replace in IsValidEmail when a domain cannot be
        /// converted to ASCII. IsValidEmail resets it first and reads it right after the replace,
        /// so it only has meaning inside one call.
        /// </summary>
        private bool invalid;
        public int MinimumQtySame;
        public int MinimumQtyDiff;

        // PC DATE
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// The Win32 GetSystemTime fills SYSTEMTIME with the current system clock in UTC, not local
        /// time; GetBiosDate turns the result into a DateTime.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void GetSystemTime(out SYSTEMTIME systemTime);

        /// <summary>
        /// Field order and ushort sizes follow the Win32 SYSTEMTIME layout, which the marshaller
        /// fills in declaration order. Reordering or retyping a field would put values into the
        /// wrong members.
        /// </summary>
        public struct SYSTEMTIME
        {
            public ushort Year;
            public ushort Month;
            public ushort DayOfWeek;
            public ushort Day;
            public ushort Hour;
            public ushort Minute;
            public ushort Second;
            public ushort Milliseconds;
        }

        #region OfferInfo

        System.Drawing.Printing.PrintDocument printA4 = new System.Drawing.Printing.PrintDocument();
        /// <summary>
        /// Running state for TestOffer: one OfferItems for each offer id seen since the last reset.
        /// Each entry holds the per-item quantities and prices still counting toward the next
        /// bundle. The list grows across calls and is emptied only by ResetOfferInfo.
        /// </summary>
        List<OfferItems> offerList = new List<OfferItems>();

        #endregion OfferInfo

        #region Global functions

        public GlobalFunctions()
        {
        }

        /// <summary>
        /// Setting Cancel to false lets the close go ahead, so this handler never blocks a window
        /// from closing.
        /// </summary>
        public void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
        }

        /// <summary>
        /// Reacts only to the Down arrow when the list has items. The OriginalSource check skips
        /// keys that already come from a list item, so arrowing inside the list does not pull focus
        /// back and reset the selection. The same list box is returned to the caller.
        /// </summary>
        public ListBox TxtBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e, ListBox lb)
        {
            if (e.Key == System.Windows.Input.Key.Down)
            {
                if (lb.Items.Count > 0 && !(e.OriginalSource is System.Windows.Controls.ListBoxItem))
                {
                    lb.Focus();
                    lb.SelectedIndex = 1;
                }
            }
            return lb;
        }

        public ListBox TxtBox_TextChanged(System.Windows.Controls.ListBox lb, string tb, List<string> list)
        {
            try
            {
                // A null tb makes tb?.Length null, and a null compared with 1 gives false. So null
                // text alone does not hide the list; only an empty string or an empty list
                // collapses it.
                if (tb?.Length < 1 || (list.Equals("") || list?.Count == 0))
                {
                    lb.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // The list itself becomes the items source, so the list box shows whatever
                    // that list holds now.
                    lb.ItemsSource = list;
                    lb.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
            return lb;
        }

        /// <summary>
        /// Rounds a sale amount to the cash step of the company's country when rounding is switched
        /// on. The whole part (val1) and the signed fraction (val2) are handled separately. Denmark
        /// steps by 0.50, Latvia by whole units and the United States by 0.05; any other country
        /// gets the amount back unchanged. Danish examples: 12.20 → 12, 12.60 → 12.50, 12.80 → 13.
        /// </summary>
        public decimal Afrunding(decimal belob)
        {
            if (!GlobalInfo.CompanyInfo.IsRounding)
            {
                return belob;
            }

            decimal afrundRes = 0;
            try
            {
                // The (int) cast truncates toward zero, so a negative amount also has a negative
                // fraction: -3.30 gives val1 -3 and val2 -0.30. An amount outside int range makes
                // the cast throw OverflowException, and the catch below then returns belob
                // unrounded.
                var val1 = (int)belob;
                var val2 = belob - val1;
                switch (GlobalInfo.CompanyInfo.CountryId)
                {
                    case (int)Enums.SupportedCountry.Denmark:
                        if (val2 > 0.24m && val2 < 0.75m)
                        {
                            afrundRes = val1 + 0.5m;
                        }
                        else if (val2 <= 0.24m)
                        {
                            afrundRes = val1;
                        }
                        else if (val2 >= 0.75m)
                        {
                            afrundRes = val1 + 1;
                        }
                        // For a negative amount, every branch above falls through to val2 <= 0.24,
                        // which leaves afrundRes at val1. These checks then step away from zero.
                        // Examples: -3.30 → -3, then -0.5 → -3.50; -3.80 → -3, then -1 → -4.
                        if (belob < new decimal(0))
                        {
                            if (val2 <= -0.25m && val2 >= -0.74m)
                            {
                                afrundRes -= 0.5m;
                            }
                            else if (val2 <= -0.75m)
                            {
                                afrundRes -= 1;
                            }
                        }
                        break;

                    // Latvia rounds the fraction to a whole unit: 4.49 → 4 and 4.50 → 5. For
                    // -4.60, val2 is -0.60, so afrundRes starts at -4 and the negative check below
                    // lowers it to -5.
                    case (int)Enums.SupportedCountry.Latvia:
                        //0,01-0,49
                        //,01-,49,00
                        //,50-,99,00
                        if (val2 < 0.50m)
                        {
                            afrundRes = val1;
                        }
                        else if (val2 >= 0.50m)
                        {
                            afrundRes = val1 + 1;
                        }
                        if (belob < 0 && val2 <= -0.50m)
                        {
                            afrundRes -= 1;
                        }
                        break;

                    // Math.Round on decimal uses banker's rounding by default, with midpoints
                    // going to the even value. So 1.03 × 20 = 20.6 → 21 → 1.05, while 1.025 × 20 =
                    // 20.5 → 20 → 1.00.
                    case (int)SupportedCountry.UnitedStatesEnglish:
                        afrundRes = Math.Round(belob * 20) / 20;
                        break;

                    default:
                        return belob;
                }
            }
            catch (Exception)
            {
                // Any exception, such as the cast overflow, yields the input amount unrounded.
                return belob;
            }

            return afrundRes;
        }

        /// <summary>
        /// Rounding used for change given back. It starts from the whole part, so any fraction not
        /// matched below is dropped. A Danish fraction of 0.245 stays at val1 here, while Afrunding
        /// would raise it to .50.
        /// </summary>
        public decimal AfrundingTilbagBetaling(decimal belob)
        {
            if (!GlobalInfo.CompanyInfo.IsRounding)
            {
                return belob;
            }

            // afrundRes starts at the whole part, and each country case only adds to it or
            // subtracts from it. Danish examples: 7.60 → 7.50, 7.20 → 7 and -7.30 → -7.50.
            var val1 = (int)belob;
            var val2 = belob - val1;
            decimal afrundRes = val1;

            switch (GlobalInfo.CompanyInfo.CountryId)
            {
                case (int)SupportedCountry.Denmark:
                    try
                    {
                        if (val2 >= 0.25m && val2 <= 0.74m)
                        {
                            afrundRes = afrundRes + 0.5m;
                        }
                        else if (val2 >= 0.75m)
                        {
                            afrundRes = afrundRes + 1;
                        }
                        if (belob < 0)
                        {
                            if (val2 <= -0.25m && val2 >= -0.74m)
                            {
                                afrundRes = afrundRes - 0.5m;
                            }
                            else if (val2 <= -0.75m)
                            {
                                afrundRes = afrundRes - 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                    break;

                // Latvia adds one unit for a fraction of 0.50 or more and subtracts one for -0.50
                // or less: 9.50 → 10, -9.50 → -10 and 9.49 → 9.
                case (int)Enums.SupportedCountry.Latvia:
                    try
                    {
                        //0,01-0,49
                        //,01-,49,00
                        //,50-,99,00
                        if (val2 >= 0.50m)
                        {
                            afrundRes = afrundRes + 1;
                        }
                        if (belob < 0 && val2 <= -0.50m)
                        {
                            afrundRes = afrundRes - 1;
                        }
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                    break;

                // Uses the same 0.05 step as Afrunding, computed from the full amount rather than
                // from afrundRes.
                case (int)SupportedCountry.UnitedStatesEnglish:
                    afrundRes = Math.Round(belob * 20) / 20;
                    break;
            }

            return afrundRes;
        }

        /// <summary>
        /// Returns the discount, zero or negative, that an offer gives when an item is added to or
        /// removed from the running count, and keeps that count in offerList between calls. The
        /// offer's Quantity sets the bundle size and its OfferPrice sets the bundle price. Each
        /// full bundle replaces the summed item prices of its items with the bundle price, and any
        /// remainder stays counted for later calls. With AddOrDelete false, the offer's quantities
        /// are zeroed and 0 is returned. ResetOfferInfo restarts all counting.
        /// </summary>
        public async Task<decimal> TestOffer(int itemId, int offerId, int qty, decimal price, bool AddOrDelete)
        {
            if (_getData == null)
            {
                _getData = new GetData();
            }
            decimal returnValue = 0;

            try
            {
                var offer = await _getData.OfferByIdAsync(offerId);
                // An offer whose Id is not above 0 skips all counting, and the method returns 0.
                if (offer.Id > 0)
                {
                    // isAdded starts as AddOrDelete and is cleared whenever an entry for this
                    // offer already exists. So a new OfferItems is created only for an add on an
                    // offer not yet in offerList.
                    bool isAdded = AddOrDelete;
                    if (offerList.Count > 0)
                    {
                        int leftQtyDiff = 0;
                        int totalQty = 0;
                        int isQualified = 0;
                        decimal totalPrice = 0;
                        foreach (var item in offerList)
                        {
                            if (item.OfferId == offerId)
                            {
                                // Removing does not subtract the given quantity. It zeroes every
                                // counted quantity for the offer while keeping the item keys and
                                // prices.
                                if (!AddOrDelete)
                                {
                                    List<int> keyList = new List<int>();
                                    foreach (var key in item.ItemIdAndQty.Keys)
                                    {
                                        keyList.Add(key);
                                    }
                                    foreach (var key in keyList)
                                    {
                                        item.ItemIdAndQty[key] = 0;
                                    }
                                    isAdded = false;
                                    break;
                                }

                                isAdded = false;
                                // Quantities for the same item add up. A new item records the
                                // price passed in this call, and later totals use that price.
                                if (item.ItemIdAndQty.ContainsKey(itemId))
                                {
                                    item.ItemIdAndQty[itemId] += qty;
                                }
                                else
                                {
                                    item.ItemIdAndPrice.Add(itemId, price);
                                    item.ItemIdAndQty.Add(itemId, qty);
                                }
                                // Sums the quantity, and quantity × recorded price, over the
                                // offer's items. Example with bundle size 3, bundle price 10 and
                                // item price 4: a first add of 1 creates the entry, and a second
                                // add of 2 brings totalQty to 3 and totalPrice to 12.
                                foreach (var i in item.ItemIdAndQty)
                                {
                                    //totalQty
                                    totalQty += i.Value;
                                    foreach (var k in item.ItemIdAndPrice)
                                    {
                                        //totalPrice
                                        if (k.Key == i.Key)
                                        {
                                            totalPrice += k.Value * i.Value;
                                        }
                                    }
                                }

                                // A bundle size of 0 throws DivideByZeroException here; the outer
                                // catch shows it and returns 0.
                                isQualified = totalQty / item.OfferMinQtySamm;
                                leftQtyDiff = totalQty % item.OfferMinQtySamm;

                                // Both sizes come from offer.Quantity, so the first comparison is
                                // false, and a discount is computed only once totalQty reaches one
                                // bundle. The remainder is valued at this call's price. Continuing
                                // the example: 1 × 10 − 12 + 0 × 4 = −2, and with nothing left
                                // over both dictionaries are cleared.
                                if (!(item.OfferMinQtySamm < item.OfferMinQtyDiff || totalQty < item.OfferMinQtySamm))
                                {
                                    returnValue = (item.OfferTotalPrice * isQualified) - totalPrice + ((totalQty % item.OfferMinQtySamm) * price);
                                    // With a remainder, every quantity is zeroed and the remainder
                                    // is credited to the item just added, so the next call counts
                                    // it toward the next bundle.
                                    if (leftQtyDiff > 0)
                                    {
                                        List<int> keyList = new List<int>();
                                        foreach (var key in item.ItemIdAndQty.Keys)
                                        {
                                            keyList.Add(key);
                                        }
                                        foreach (var leftKey in keyList)
                                        {
                                            item.ItemIdAndQty[leftKey] = 0;
                                        }
                                        item.ItemIdAndQty[itemId] = leftQtyDiff;
                                    }
                                    else
                                    {
                                        item.ItemIdAndQty.Clear();
                                        item.ItemIdAndPrice.Clear();
                                    }
                                }

                                break;
                            }
                        }
                    }
                    //add offer records
                    if (isAdded)
                    {
                        // Starts a new entry that holds only this item. If this first add already
                        // covers full bundles, the discount is computed at once and only the
                        // remainder is kept. Example: qty 7 with bundle size 3, bundle price 10
                        // and item price 4 gives 2 bundles and keeps 1, returning 20 − 6 × 4 = −4.
                        Dictionary<int, decimal> dic1 = new Dictionary<int, decimal>();
                        Dictionary<int, int> dic2 = new Dictionary<int, int>();
                        dic1.Add(itemId, price);
                        dic2.Add(itemId, qty);
                        offerList.Add(
                            new OfferItems
                            {
                                OfferId = offer.Id.GetValueOrDefault(),
                                OfferMinQtyDiff = offer.Quantity,
                                OfferMinQtySamm = offer.Quantity,
                                OfferTotalPrice = TryParse.Return2DecimalFromText(offer.OfferPrice),
                                ItemIdAndPrice = dic1,
                                ItemIdAndQty = dic2
                            }
                        );

                        var offerItem = offerList.Where(x => x.OfferId == offerId);
                        foreach (var item in offerItem)
                        {
                            if (item.OfferMinQtySamm >= item.OfferMinQtyDiff && qty >= item.OfferMinQtySamm)
                            {
                                var isQualified = qty / item.OfferMinQtySamm;
                                item.ItemIdAndQty[itemId] = qty % item.OfferMinQtySamm;
                                returnValue = (item.OfferTotalPrice * isQualified) - (isQualified * item.OfferMinQtySamm) * item.ItemIdAndPrice[itemId];
                            }
                        }
                    }
                    // Only discounts leave the method. A positive result, where the bundle price
                    // is above the items' own prices, is reported as 0.
                    return returnValue > 0 ? 0 : returnValue;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed offer lookup, shows the message and counts as no
                // discount.
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return 0;
            }
            return returnValue > 0 ? 0 : returnValue;
        }

        /// <summary>
        /// Forgets the counted items of every offer, so the next TestOffer call for any offer
        /// creates a fresh entry.
        /// </summary>
        public void ResetOfferInfo()
        {
            offerList.Clear();
        }

        /// <summary>
        /// Checks an address in two passes. First, everything after the first @ is rewritten to its
        /// ASCII (punycode) form through DomainMapper. Then the result is matched against the
        /// address pattern. A null or empty input returns false. So does a domain that IdnMapping
        /// rejects, or either regex running past its time limit of 200 ms or 250 ms.
        /// </summary>
        public bool IsValidEmail(string strIn)
        {
            invalid = false;
            if (string.IsNullOrEmpty(strIn))
                return false;

            // Use IdnMapping class to convert Unicode domain names.
            try
            {
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper,
                                      RegexOptions.None, TimeSpan.FromMilliseconds(200));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }

            // DomainMapper raised this flag during the replace above, and this check is how a
            // rejected domain reaches the result.
            if (invalid)
                return false;

            //// Return true if strIn is in valid e-mail format.
            try
            {
                // Local part: either a quoted string that ends in an unescaped quote before the @,
                // or characters that start and end with a letter or digit and never have two dots
                // in a row. Domain: either a bracketed literal of four dot-separated groups of 1
                // to 3 digits, or dot-separated labels ending in a top-level label of 2 to 24
                // letters, digits or hyphens. Case is ignored.
                return Regex.IsMatch(strIn,
                       @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                       @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                        RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Match evaluator for IsValidEmail: group 1 is the @ and group 2 is the rest of the
        /// string. IdnMapping.GetAscii throws ArgumentException for a domain it cannot convert. In
        /// that case the flag is raised and the original text is kept, so the replace still
        /// completes.
        /// </summary>
        private string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }

        /// <summary>
        /// Builds the invoice PDF for invoiceNo and mails it to the customer. The company e-mail is
        /// checked first because Email_send uses it as sender and login. Without customerEmail, the
        /// address comes from the sale's customer. If the sale header is not found, customerEmail
        /// stays empty and fails the check below with the invalid-e-mail message.
        /// </summary>
        public async Task CreateAndSendEmailPDF(int invoiceNo, string customerEmail = "")
        {
            try
            {
                if (_getData == null)
                {
                    _getData = new GetData();
                }

                var companyEmail = GlobalInfo.CompanyInfo.Email;
                if (!IsValidEmail(companyEmail))
                {
                    new MessageBoxCustom($"Error: Company e-mail is invalid, you must enter the company e-mail info in the Settings menu", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                    return;
                }

                if (string.IsNullOrEmpty(customerEmail))
                {
                    var sale = await _getData.SaleHeaderAsync(invoiceNo);
                    if (sale != null)
                    {
                        var customer = await _getData.CustomerByIdAsync(sale.CustomerLineId);
                        if (customer == null || string.IsNullOrWhiteSpace(customer.Email))
                        {
                            new MessageBoxCustom($"No email ! ", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                            return;
                        }
                        customerEmail = customer.Email;
                    }
                }

                if (!IsValidEmail(customerEmail))
                {
                    new MessageBoxCustom($"Error: the customer email is invalid", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                    return;
                }

                // The PDF is created and then sent; Email_send waits for the file to appear on
                // disk before attaching it.
                var fileName = await PrintFunctions.CreateSaleInvoicePDF(invoiceNo, SupportedPrint.Invoice);
                List<string> files = new List<string>();
                files.Add(fileName);
                await Email_send(customerEmail, files);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Sends one mail from the company address to customerEmail with the given files attached.
        /// It uses the company SMTP host, port and password, with SSL on. The company address also
        /// gets a BCC and is the reply-to. The subject is the first file's name, or "Email" when
        /// the list is empty. Returns true after sending and false after any failure; each outcome
        /// is shown in a dialog.
        /// </summary>
        public async Task<bool> Email_send(string customerEmail, List<string> files)
        {

            using (MailMessage mail = new MailMessage())
            using (SmtpClient SmtpServer = new SmtpClient(GlobalInfo.CompanyInfo.SmtpClient))
            {
                try
                {
                    // count is shared by all files, so the total wait is at most 51 delays of 200
                    // ms, about 10.2 s, however many files there are. A file still missing after
                    // that is left out of the attachments below.
                    int count = 0;

                    foreach (var file in files)
                    {
                        while (!File.Exists(file) && count < 50 + 1)
                        {
                            count++;
                            await Task.Delay(200);
                        }
                    }

                    mail.From = new MailAddress(GlobalInfo.CompanyInfo.Email);
                    mail.To.Add(customerEmail);
                    mail.Bcc.Add(GlobalInfo.CompanyInfo.Email);
                    mail.Subject = Path.GetFileName(files.FirstOrDefault() ?? "Email");
                    mail.ReplyToList.Add(new MailAddress(GlobalInfo.CompanyInfo.Email));
                    mail.IsBodyHtml = true;
                    mail.Body = GlobalInfo.CompanyInfo.EmailBody;

                    // These three headers mark the message as high priority for mail clients that
                    // read them.
                    mail.Headers.Add("X-Priority", "1");
                    mail.Headers.Add("X-MSMail-Priority", "High");
                    mail.Headers.Add("Importance", "High");

                    SmtpServer.Port = GlobalInfo.CompanyInfo.EmailPort;
                    SmtpServer.Credentials = new NetworkCredential(GlobalInfo.CompanyInfo.Email, GlobalInfo.CompanyInfo.EmailPassword);
                    SmtpServer.EnableSsl = true;

                    // Only files present on disk at this moment are attached, and the mail is sent
                    // even if none are.
                    foreach (var file in files)
                    {
                        if (File.Exists(file))
                        {
                            Attachment data = new Attachment(file);
                            mail.Attachments.Add(data);
                        }
                    }

                    await SmtpServer.SendMailAsync(mail);
                    new MessageBoxCustom("The email has been sent", MessageType.Info, MessageButtons.Ok).ShowDialog();
                    return true;
                }
                catch (SmtpFailedRecipientException ex)
                {
                    new MessageBoxCustom("Failed to deliver email to: " + ex.FailedRecipient, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }
                catch (SmtpException ex)
                {
                    new MessageBoxCustom("SMTP error occurred: " + ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }
                catch (Exception ex)
                {
                    new MessageBoxCustom("Failed to send email: " + ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                }
                finally
                {
                    mail.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Uses a marker file under System32 as its only check: if the marker exists, nothing runs.
        /// Otherwise an elevated cmd writes the marker, the thread sleeps 3 s, and SqlLocalDb
        /// creates the MSSQLLocalDB instance and starts it (-s). Every step blocks the calling
        /// thread.
        /// </summary>
        public void CreateDBInstans()
        {
            var dalPath = @"C:\Windows\System32\dal.txt";
            if (File.Exists(dalPath))
            {
                return;
            }

            var script = $"echo local > {dalPath}";
            RunCmdCommandAsAdmin(script);

            Thread.Sleep(3000);
            var instansName = "MSSQLLocalDB";
            var script2 = $"SqlLocalDb create {instansName} -s";
            RunCmdCommandAsAdmin(script2);
        }

        /// <summary>
        /// Runs the command through cmd /C, which exits when the command ends, and requests the
        /// runas verb. WaitForExit blocks the caller until cmd has finished.
        /// </summary>
        public void RunCmdCommandAsAdmin(string command)
        {
            var processInfo = new Process();
            var startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.FileName = @"cmd.exe";
            startInfo.Verb = "runas";
            startInfo.Arguments = @"/C " + command;
            var process = new Process() { StartInfo = startInfo };
            process.Start();
            process.WaitForExit();
        }

        /// <summary>
        /// Same as RunCmdCommandAsAdmin but without the runas verb, so cmd runs under the caller's
        /// own account.
        /// </summary>
        public void RunCmdCommand(string command)
        {
            var processInfo = new Process();
            var startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.FileName = @"cmd.exe";
            startInfo.Arguments = @"/C " + command;
            var process = new Process() { StartInfo = startInfo };
            process.Start();
            process.WaitForExit();
        }

        /// <summary>
        /// Runs a PowerShell command with the execution policy bypassed and no profile loaded. It
        /// captures stdout and stderr and writes both to the console after the process exits. The
        /// script is placed inside double quotes in the argument string.
        /// </summary>
        private static void RunScriptAsAdmin(string script)
        {
            var processStartInfo = new ProcessStartInfo()
            {
                FileName = "powershell.exe",
                Arguments = $"-ExecutionPolicy Bypass -NoProfile -Command \"{script}\"",
                Verb = "runas",
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using var process = new Process
            {
                StartInfo = processStartInfo
            };
            process.Start();
            process.WaitForExit();

            // Read the standard output and error streams
            string output = process.StandardOutput.ReadToEnd();
            string error = process.StandardError.ReadToEnd();

            Console.WriteLine("Output: " + output);
            Console.WriteLine("Error: " + error);
        }

        /// <summary>
        /// Returns the Win32 result of InternetGetConnectedState; the connection flags written to
        /// Description are discarded.
        /// </summary>
        public bool IsConnectedToInternet()
        {
            int Description;
            return InternetGetConnectedState(out Description, 0);
        }

        /// <summary>
        /// Prefers a time from an online service, then GetBiosDate, then DateTime.Now. The online
        /// call can wait up to HttpClient's default 100 s timeout before falling back. GetBiosDate
        /// yields UTC, so its value and DateTime.Now can differ by the local offset.
        /// </summary>
        public async Task<DateTime> GetPcDate()
        {
            // Try to get date and time from the Internet
            DateTime? internetDateTime = await GetDateTimeFromInternet();
            if (internetDateTime != null)
            {
                return internetDateTime.Value;
            }

            // Try to get date and time from the BIOS
            DateTime? biosDateTime = GetBiosDate();
            if (biosDateTime != null)
            {
                return biosDateTime.Value;
            }

            // Return the local system date and time as a fallback
            return DateTime.Now;
        }

        /// <summary>
        /// Reads the Windows system clock through GetSystemTime, in UTC, even though the name says
        /// BIOS. The DateTime built from it has Kind Unspecified. Any exception while building it
        /// returns null.
        /// </summary>
        public DateTime? GetBiosDate()
        {
            try
            {
                GetSystemTime(out SYSTEMTIME systemTime);

                return new DateTime(systemTime.Year, systemTime.Month, systemTime.Day, systemTime.Hour, systemTime.Minute, systemTime.Second, systemTime.Milliseconds);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Fetches JSON from the time service and parses its datetime field. DateTime.Parse
        /// converts a string that carries a UTC offset into local time. Network, JSON and parse
        /// failures are written to the console and return null.
        /// </summary>
        public async Task<DateTime?> GetDateTimeFromInternet()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string jsonString = await client.GetStringAsync("http://worldtimeapi.org/api/ip");
                    dynamic data = JsonConvert.DeserializeObject(jsonString);
                    DateTime dateTimeNow = DateTime.Parse(data.datetime.ToString());
                    return dateTimeNow;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error retrieving date and time from the internet: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Round-trips the bitmap through BMP bytes in memory. The stream stays open as the image's
        /// source. The seek back to 0 is needed because Save leaves the position at the end, where
        /// the decoder would find no data.
        /// </summary>
        public BitmapImage ConvertBitmapToBitmapImage(Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, ImageFormat.Bmp);
            var image = new BitmapImage();
            image.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            image.StreamSource = ms;
            image.EndInit();

            return image;
        }

        /// <summary>
        /// Scales the file to fit inside 200×200 while keeping its aspect ratio, using the smaller
        /// of the two ratios, so small images are enlarged. Example: 800×400 gives ratios 0.25 and
        /// 0.5, so 200×100; 100×50 gives 2 and 4, so also 200×100. The result is drawn with bicubic
        /// filtering and handed to WPF as BMP bytes.
        /// </summary>
        public BitmapImage GetSmallImage(string path)
        {
            using Image image = Image.FromFile(path);

            System.Drawing.Size size = new System.Drawing.Size(200, 200);
            int actualHeight = image.Height;
            int actualWidth = image.Width;
            float percent = 0.0f;
            float percentWidth = 0.0f;
            float percentHeight = 0.0f;

            percentWidth = ((float)size.Width / (float)actualWidth);
            percentHeight = ((float)size.Height / (float)actualHeight);

            if (percentHeight < percentWidth)
            {
                percent = percentHeight;
            }
            else
            {
                percent = percentWidth;
            }
            int newWidth = (int)(actualWidth * percent);
            int newHeight = (int)(actualHeight * percent);

            using var newImage = new Bitmap(newWidth, newHeight);
            var gr = Graphics.FromImage(newImage);
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.DrawImage(image, 0, 0, newWidth, newHeight);
            gr.Dispose();

            // Saving copies the pixels into ms, so disposing newImage when the method ends leaves
            // the returned image intact.
            MemoryStream ms = new MemoryStream();
            newImage.Save(ms, ImageFormat.Bmp);

            var imageSource = new BitmapImage();
            imageSource.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            imageSource.StreamSource = ms;
            imageSource.EndInit();

            return imageSource;
        }

        /// <summary>
        /// Same fit-inside-200×200 resize as GetSmallImage, then converted to PNG bytes for storage
        /// along the path GDI+ bitmap → BMP stream → BitmapImage → PNG encoder.
        /// </summary>
        public byte[] GetSmallDBImage(string path)
        {
            using Image image = Image.FromFile(path);

            System.Drawing.Size size = new System.Drawing.Size(200, 200);
            int actualHeight = image.Height;
            int actualWidth = image.Width;
            float percent = 0.0f;
            float percentWidth = 0.0f;
            float percentHeight = 0.0f;

            percentWidth = ((float)size.Width / (float)actualWidth);
            percentHeight = ((float)size.Height / (float)actualHeight);

            if (percentHeight < percentWidth)
            {
                percent = percentHeight;
            }
            else
            {
                percent = percentWidth;
            }
            int newWidth = (int)(actualWidth * percent);
            int newHeight = (int)(actualHeight * percent);

            using Bitmap newImage = new Bitmap(newWidth, newHeight);
            Graphics gr = Graphics.FromImage(newImage);
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.DrawImage(image, 0, 0, newWidth, newHeight);
            gr.Dispose();

            MemoryStream ms = new MemoryStream();
            newImage.Save(ms, ImageFormat.Bmp);

            var imageSource = new BitmapImage();
            imageSource.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            imageSource.StreamSource = ms;
            imageSource.EndInit();

            // A second stream receives the PNG output, while the first one still backs imageSource
            // during encoding.
            ms = new MemoryStream();

            BitmapEncoder enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(imageSource));
            enc.Save(ms);

            return ms.ToArray();
        }

        /// <summary>
        /// Reads the whole file into memory and re-encodes it as a 70×70 PNG with low-quality
        /// scaling; the aspect ratio is not kept. An empty path or any error returns an empty
        /// stream. After Save the position is at the end, so a reader must seek to 0 first.
        /// </summary>
        public MemoryStream ResizeImageLowPng(string imagePath)
        {
            MemoryStream stream = new MemoryStream();
            try
            {
                if (!string.IsNullOrEmpty(imagePath))
                {
                    MemoryStream original = new MemoryStream(File.ReadAllBytes(imagePath)); //https://stackoverflow.com/a/30119406
                    var w = 70;
                    var h = 70;
                    BitmapFrame image = GetBitmapFrame(original, w, h, BitmapScalingMode.LowQuality);
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(image);
                    encoder.Save(stream);
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }

            return stream;
        }

        /// <summary>
        /// Encodes any BitmapImage as PNG bytes. The stream is disposed after ToArray has copied
        /// them.
        /// </summary>
        public byte[] GetByteFromBitmapImage(BitmapImage imageSource)
        {
            byte[] data;
            using MemoryStream ms = new MemoryStream();
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(imageSource));
            encoder.Save(ms);
            data = ms.ToArray();
            return data;
        }

        /// <summary>
        /// Decodes stored image bytes. The MemoryStream is not disposed because it remains the
        /// image's source.
        /// </summary>
        public BitmapImage ImageFromBuffer(byte[] bytes)
        {
            MemoryStream stream = new MemoryStream(bytes);
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.EndInit();
            return image;
        }

        /// <summary>
        /// Decodes only the first frame and scales it. Since Width equals PixelWidth × 96 / DpiX,
        /// the factor reduces to width / PixelWidth, so the frame comes out width pixels wide at
        /// any DPI: a 140-pixel frame scaled to 70 uses 0.5. The result then goes through Resize
        /// for the final size and scaling mode. On failure the error is shown and null is returned.
        /// </summary>
        private BitmapFrame GetBitmapFrame(MemoryStream original, int width, int height, BitmapScalingMode mode)
        {
            //https://stackoverflow.com/a/30119406
            try
            {
                BitmapFrame? frame = BitmapDecoder.Create(original, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None).Frames[0];
                BitmapFrame result = BitmapFrame.Create(new TransformedBitmap(frame,
                                      new ScaleTransform(width / frame.Width * 96 / frame.DpiX,
                                        height / frame.Height * 96 / frame.DpiY, 0, 0)));
                return Resize(result, width, height, mode);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return null;
            }
        }

        /// <summary>
        /// Draws the frame into a width×height area with the requested scaling mode and renders it
        /// into a 96-dpi bitmap. The drawing context is closed before Render because drawing
        /// commands reach the visual only when the context closes. Rendering earlier would miss the
        /// drawing.
        /// </summary>
        private BitmapFrame Resize(BitmapFrame photo, int width, int height, BitmapScalingMode scalingMode)
        {
            try
            {
                DrawingGroup group = new DrawingGroup();
                RenderOptions.SetBitmapScalingMode(group, scalingMode);
                group.Children.Add(new ImageDrawing(photo, new System.Windows.Rect(0, 0, width, height)));
                DrawingVisual visual = new DrawingVisual();
                DrawingContext context = visual.RenderOpen();
                context.DrawDrawing(group);
                RenderTargetBitmap target = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Default);
                context.Close();
                target.Render(visual);
                return BitmapFrame.Create(target);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return null;
            }
        }

        /// <summary>
        /// Decodes stored image bytes. It returns the add-image placeholder when there is no data
        /// or only 5 bytes or fewer. OnLoad reads the whole image during EndInit, which lets the
        /// using dispose the stream, and Freeze makes the image usable from other threads.
        /// </summary>
        public BitmapImage GetImageFromDBImage(Binary binaryImage)
        {
            try
            {
                if (binaryImage != null && binaryImage.Length > 5)
                {
                    var imageSource = new BitmapImage();
                    using (MemoryStream ms = new MemoryStream(binaryImage.ToArray()))
                    {
                        imageSource.BeginInit();
                        imageSource.StreamSource = ms;
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.EndInit();
                        imageSource.Freeze();
                    };
                    return imageSource;
                }
                else //default image
                {
                    return GetBitmapImageFromPath("pack://application:,,,/Ixbenix;component/Images/add_image.png", 96, 96);
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return null;
            }
        }

        /// <summary>
        /// Same as GetImageFromDBImage, except that missing or too-short data yields the no-image
        /// placeholder instead of the add-image one.
        /// </summary>
        public BitmapImage GetImageFromDBImageElseEmpty(Binary binaryImage)
        {
            try
            {
                if (binaryImage != null && binaryImage.Length > 5)
                {
                    var imageSource = new BitmapImage();
                    using (MemoryStream ms = new MemoryStream(binaryImage.ToArray()))
                    {
                        imageSource.BeginInit();
                        imageSource.StreamSource = ms;
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.EndInit();
                        imageSource.Freeze();
                    };
                    return imageSource;
                }
                else //default image
                {
                    return GetBitmapImageFromPath("pack://application:,,,/Ixbenix;component/Images/no_image.png", 96, 96);
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return null;
            }
        }

        /// <summary>
        /// Returns the same add-image placeholder that GetImageFromDBImage falls back to;
        /// GetEmptyImagePath gives its pack URI as a string.
        /// </summary>
        public BitmapImage GetEmptyImage()
        {
            return GetBitmapImageFromPath("pack://application:,,,/Ixbenix;component/Images/add_image.png", 96, 96);
        }

        public string GetEmptyImagePath()
        {
            return "pack://application:,,,/Ixbenix;component/Images/add_image.png";
        }

        /// <summary>
        /// Resolves imagePath as a relative or absolute URI, pack URIs included, and loads it.
        /// bitmapTmp only parses the URI; the object returned is the one built from that URI at the
        /// end of the try. On failure the error is shown and the BitmapImage is returned as it
        /// stands.
        /// </summary>
        public BitmapImage GetBitmapImageFromPath(string imagePath, int newWidth = 96, int newHeight = 96) //https://stackoverflow.com/questions/39738008/load-image-as-thumbnail-rather-than-full-image
        {
            var bitmapTmp = new BitmapImage();
            var bitmap = new BitmapImage();

            try
            {
                bitmapTmp.BeginInit();
                bitmapTmp.UriSource = new Uri(imagePath, UriKind.RelativeOrAbsolute);
                bitmapTmp.EndInit();

                bitmap.BeginInit();
                bitmap.DecodePixelWidth = newWidth;
                bitmap.DecodePixelHeight = newHeight;
                bitmap.UriSource = bitmapTmp.UriSource;
                bitmap.EndInit();

                bitmap = new BitmapImage(bitmapTmp.UriSource);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
            return bitmap;
        }

        /// <summary>
        /// Resizes to exactly maxWidth wide, with the height following the aspect ratio, so smaller
        /// images are enlarged. Example: 1000×600 with maxWidth 500 gives 500×300. The image is
        /// drawn with high-quality settings, saved as PNG and decoded into a frozen BitmapImage.
        /// OnLoad lets the memory stream be disposed on return.
        /// </summary>
        public BitmapImage GetBitmapImageResizeAndCompressImage(string filePath, int maxWidth = 500, long quality = 100)
        {
            using (Image image = Image.FromFile(filePath))
            {
                int newWidth = maxWidth;
                int newHeight = (int)(image.Height * ((float)newWidth / (float)image.Width));
                using (Bitmap newImage = new Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(newImage))
                    {
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(image, 0, 0, newWidth, newHeight);
                    }

                    ImageCodecInfo pngCodec = GetEncoder(ImageFormat.Png);
                    EncoderParameters encoderParams = new EncoderParameters(1);
                    encoderParams.Param[0] = new EncoderParameter(Encoder.Quality, quality);

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        newImage.Save(memoryStream, pngCodec, encoderParams);
                        memoryStream.Seek(0, SeekOrigin.Begin);

                        var imageSource = new BitmapImage();
                        imageSource.BeginInit();
                        imageSource.StreamSource = memoryStream;
                        imageSource.CacheOption = BitmapCacheOption.OnLoad;
                        imageSource.EndInit();
                        imageSource.Freeze();

                        return imageSource;
                    }
                }
            }
        }

        /// <summary>
        /// Same resize and PNG save as GetBitmapImageResizeAndCompressImage, but returns the PNG
        /// bytes instead of an image.
        /// </summary>
        public byte[] GetByteImageResizeAndCompressImage(string filePath, int maxWidth = 500, long quality = 100)
        {
            using (Image image = Image.FromFile(filePath))
            {
                int newWidth = maxWidth;
                int newHeight = (int)(image.Height * ((float)newWidth / (float)image.Width));
                using (Bitmap newImage = new Bitmap(newWidth, newHeight))
                {
                    using (Graphics g = Graphics.FromImage(newImage))
                    {
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(image, 0, 0, newWidth, newHeight);
                    }

                    ImageCodecInfo pngCodec = GetEncoder(ImageFormat.Png);
                    EncoderParameters encoderParams = new EncoderParameters(1);
                    encoderParams.Param[0] = new EncoderParameter(Encoder.Quality, quality);

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        newImage.Save(memoryStream, pngCodec, encoderParams);

                        return memoryStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Picks the codec whose FormatID matches the format's Guid from the installed decoders, or
        /// returns null when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        /// <summary>
        /// The newHeight passed in is replaced by the height that keeps the aspect ratio at
        /// newWidth: a 400×200 image at width 96 gives 48, and both scale factors come out at 0.24.
        /// new Uri(imagePath) needs an absolute path or URI. Failures show an error and return
        /// null.
        /// </summary>
        public byte[] GetByteFromPathAndResize(string imagePath, double newWidth = 96, double newHeight = 96) //https://stackoverflow.com/a/40061639/17437225
        {
            try
            {
                var fullImage = new BitmapImage(new Uri(imagePath));

                newHeight = (int)((double)fullImage.Height / fullImage.Width * newWidth);
                TransformedBitmap resized = new TransformedBitmap(fullImage, new TransformGroup
                {
                    Children = new TransformCollection { new ScaleTransform(newWidth / fullImage.PixelWidth, newHeight / fullImage.PixelHeight) }
                });

                using (MemoryStream ms = new MemoryStream())
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(resized));
                    encoder.Save(ms);
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
            return null;
        }

        /// <summary>
        /// Decodes the bytes with OnLoad so the stream can close, then freezes the image.
        /// Exceptions are swallowed without a dialog, and the BitmapImage is returned as it stands.
        /// </summary>
        public BitmapImage GetBitmapImageFromByte(byte[] image)
        {
            var bitmapTmp = new BitmapImage();

            try
            {
                using (var ms = new MemoryStream(image))
                {
                    bitmapTmp.BeginInit();
                    bitmapTmp.StreamSource = ms;
                    bitmapTmp.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapTmp.EndInit();
                    bitmapTmp.Freeze();
                };
            }
            catch (Exception)
            {
            }
            return bitmapTmp;
        }

        /// <summary>
        /// Downloads url as a string with WebClient. The ServicePointManager settings apply to the
        /// whole process: later ServicePointManager-based connections use only TLS 1.2 and send
        /// Expect: 100-continue. Any failure returns an empty string, the same as an empty
        /// response.
        /// </summary>
        public string RunWebService(string url)
        {
            //https://stackoverflow.com/a/46173070
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            string responseFromServer = "";
            try
            {
                responseFromServer = "";
                using (WebClient wc = new WebClient())
                {
                    responseFromServer = wc.DownloadString(string.Format(url));
                    return responseFromServer;
                }
            }
            catch (Exception)
            {
                return responseFromServer;
            }
        }

        /// <summary>
        /// Builds a machine fingerprint from three values. The first is the SerialNumber of each
        /// Win32_BIOS instance, joined together. The second is the C: volume serial number, and the
        /// third is the creation time of C:\Windows reduced to digits. CombinationId joins them
        /// with "|". If a step throws, the fields set so far stay, later fields keep their
        /// defaults, CombinationId is left unset, and no error is shown.
        /// </summary>
        public HardwareModel GetHardwareData()
        {
            HardwareModel hwmodel = new HardwareModel();

            try
            {
                string hardware = string.Empty;

                //Computer Motherboard Model Id
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_BIOS");
                foreach (ManagementObject share in searcher.Get())
                {
                    hwmodel.PcMotherboardId += share["SerialNumber"].ToString();
                }

                ManagementObject service = new ManagementObject(@"win32_logicaldisk.deviceid=""c:""");
                service.Get();

                // Computer Serial Number
                string diskSerial = service["VolumeSerialNumber"].ToString();
                hwmodel.PcSerialNumber = diskSerial;

                // Computer Create Hardware Date
                string pcHardwareDate = System.IO.Directory.GetCreationTime(@"C:\Windows").ToString("dd-MM-yyyy HH:mm:ss");
                // Stripping non-digits turns the fixed pattern dd-MM-yyyy HH:mm:ss into a 14-digit
                // ddMMyyyyHHmmss string.
                hwmodel.PcFolderDate = Regex.Replace(pcHardwareDate.ToString(), @"\D", "");
                hwmodel.CombinationId = hwmodel.PcMotherboardId + "|" + hwmodel.PcSerialNumber + "|" + hwmodel.PcFolderDate;
            }
            catch (Exception ex)
            {
            }

            return hwmodel;
        }

        /// <summary>
        /// Maps the culture the OS was installed with (InstalledUICulture, not the user's current
        /// UI culture) to a language name by its prefix. For example, da-DK gives Danish, and any
        /// unlisted language falls back to English.
        /// </summary>
        public string GetWindowsLanguage()
        {
            CultureInfo installedCulture = CultureInfo.InstalledUICulture;

            if (installedCulture.Name.StartsWith("en"))
            {
                return "English";
            }
            else if (installedCulture.Name.StartsWith("da"))
            {
                return "Danish";
            }
            else if (installedCulture.Name.StartsWith("de"))
            {
                return "German";
            }
            else if (installedCulture.Name.StartsWith("fi"))
            {
                return "Finnish";
            }
            else if (installedCulture.Name.StartsWith("sv"))
            {
                return "Swedish";
            }
            else if (installedCulture.Name.StartsWith("ar"))
            {
                return "Arabic";
            }
            else if (installedCulture.Name.StartsWith("tr"))
            {
                return "Turkish";
            }
            else if (installedCulture.Name.StartsWith("ur"))
            {
                return "Urdu";
            }
            return "English";
        }

        /// <summary>
        /// Builds default rights for userId: one entry for each SupportedMenus value from 1 to 15
        /// except 7 and 13, 13 entries in all, each with IsEnableTab1 set. The menus listed below
        /// also get some of IsEnableTab2 to 4. Finally Tab1 to Tab4 are copied from the
        /// dbUserRights entry with the same MenuName. A later duplicate overwrites an earlier one,
        /// and stored entries without a matching menu are ignored.
        /// </summary>
        public List<UserRightModel> CreateUserRights(int userId, List<UserRightModel> dbUserRights)
        {
            List<UserRightModel> modelList = new List<UserRightModel>();

            for (int i = 1; i <= 15; i++)
            {
                if (i == 13 || i == 7) //user rights page() || item(not used)
                {
                    continue;
                }
                modelList.Add(new UserRightModel
                {
                    UserId = userId,
                    MenuName = Enum.GetName(typeof(SupportedMenus), i),
                    DisplayName = Enum.GetName(typeof(SupportedMenus), i),
                    Icon = ((SupportedMenus)i).GetDisplayName(),
                    IsEnableTab1 = true
                });
            }
            //saleact'; trinrecon  (salgsekspedition , varesalg)
            modelList.Where(x => x.MenuName == SupportedMenus.Sale.ToString()).Update(
                x => x.IsEnableTab2 = true);
            modelList.Where(x => x.MenuName == SupportedMenus.Sale.ToString()).Update(
                x => x.IsEnableTab3 = true);

            //diaryvarerep
            modelList.Where(x => x.MenuName == SupportedMenus.DailyReport.ToString()).Update(
                x => x.IsEnableTab2 = true);

            //varegrp
            modelList.Where(x => x.MenuName == SupportedMenus.Group.ToString()).Update(
                x => x.IsEnableTab2 = true);
            modelList.Where(x => x.MenuName == SupportedMenus.Group.ToString()).Update(
                x => x.IsEnableTab3 = true);
            modelList.Where(x => x.MenuName == SupportedMenus.Group.ToString()).Update(
                x => x.IsEnableTab4 = true);

            //varemain
            modelList.Where(x => x.MenuName == SupportedMenus.Item.ToString()).Update(
                x => x.IsEnableTab2 = true);
            modelList.Where(x => x.MenuName == SupportedMenus.Item.ToString()).Update(
                x => x.IsEnableTab3 = true);
            modelList.Where(x => x.MenuName == SupportedMenus.Item.ToString()).Update(
                x => x.IsEnableTab4 = true);

            //querycat
            modelList.Where(x => x.MenuName == SupportedMenus.Reporting.ToString()).Update(
                x => x.IsEnableTab2 = true);
            modelList.Where(x => x.MenuName == SupportedMenus.Reporting.ToString()).Update(
                x => x.IsEnableTab3 = true);

            //debitor
            modelList.Where(x => x.MenuName == SupportedMenus.Customer.ToString()).Update(
                x => x.IsEnableTab2 = true);

            //personmain
            modelList.Where(x => x.MenuName == SupportedMenus.Employee.ToString()).Update(
                x => x.IsEnableTab2 = true);

            //komb
            modelList.Where(x => x.MenuName == SupportedMenus.PaymentRegistration.ToString()).Update(
                 x => x.IsEnableTab2 = true);

            foreach (var item in dbUserRights)
            {
                modelList.Where(x => x.MenuName == item.MenuName).Update(
                 x => x.Tab1 = item.Tab1);
                modelList.Where(x => x.MenuName == item.MenuName).Update(
                 x => x.Tab2 = item.Tab2);
                modelList.Where(x => x.MenuName == item.MenuName).Update(
                 x => x.Tab3 = item.Tab3);
                modelList.Where(x => x.MenuName == item.MenuName).Update(
                 x => x.Tab4 = item.Tab4);
            }
            return modelList;
        }

        /// <summary>
        /// Loads the fiscal settings for this computer into GlobalInfo.FiskalySetting. If
        /// ComputerId is not yet known, it is looked up first; when no computer record is found,
        /// the method returns and the previous settings stay. Otherwise a new model replaces the
        /// old one field by field. There is no try/catch, so data-access failures reach the caller.
        /// </summary>
        public async Task GetFiskalySetting()
        {
            if (_getData == null)
            {
                _getData = new GetData();
            }

            if (GlobalInfo.ComputerId < 1)
            {
                var model = await _getData.ComputerByNameAsync();
                if (model != null)
                {
                    GlobalInfo.ComputerId = Convert.ToInt32(model.Id);
                }
                else
                {
                    return;
                }
            }

            var data = await _getData.FiskalySettingAsync(GlobalInfo.ComputerId);

            GlobalInfo.FiskalySetting = new FiskalySettingModel();
            GlobalInfo.FiskalySetting.Token = data.Token;
            GlobalInfo.FiskalySetting.Id = data.Id;
            GlobalInfo.FiskalySetting.AdminPuk = data.AdminPuk;
            GlobalInfo.FiskalySetting.AdminPin = data.AdminPin;
            GlobalInfo.FiskalySetting.API_KEY = data.API_KEY;
            GlobalInfo.FiskalySetting.API_SECRET = data.API_SECRET;
            GlobalInfo.FiskalySetting.BaseUrl = data.BaseUrl;
            GlobalInfo.FiskalySetting.ClientId = data?.ClientId;
            GlobalInfo.FiskalySetting.Tss_Id = data.Tss_Id;
        }

        /// <summary>
        /// Reads the version attribute from a ".manifest" XML file next to the executing assembly.
        /// CodeBase is a file URI, and LocalPath turns it into a path. ChildNodes[1] is taken as
        /// the root element that follows the XML declaration, and its first child carries the
        /// version. A missing file or a different layout throws, and the swallowed exception leaves
        /// an empty string.
        /// </summary>
        public string GetCurrentVersion()
        {
            string assembyVersion = string.Empty;
            try
            {
                XmlDocument XmlDoc = new XmlDocument();
                string assPath = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath;
                XmlDoc.Load(assPath + ".manifest");
                if (XmlDoc.HasChildNodes)
                {
                    assembyVersion = XmlDoc.ChildNodes[1].ChildNodes[0].Attributes.GetNamedItem("version").Value.ToString();
                }
            }
            catch (Exception ex)
            {
            }
            return assembyVersion;
        }

        /// <summary>
        /// Formats the amount with group separators and DecimalPlace fraction digits in the current
        /// culture. DecimalPlace 2 builds "#,0.00", so 1234.5 shows as 1,234.50 under an English
        /// culture. When roundNumber is set and the company rounds, Afrunding is applied first: a
        /// Danish 12.60 becomes 12.50 and shows as "12.50".
        /// </summary>
        public string ShowAmount(decimal number, bool roundNumber)
        {
            string amountFormat = "#,0.";
            for (int i = 0; i < GlobalInfo.CompanyInfo.DecimalPlace; i++)
            {
                amountFormat += "0";
            }

            if (roundNumber && GlobalInfo.CompanyInfo.IsRounding)
            {
                number = Afrunding(number);
            }
            return string.Format("{0:" + amountFormat + "}", number);
        }

        /// <summary>
        /// Groups account rows into one BugforingModel for each run of consecutive rows with the
        /// same Id, in the order GetData returns them. A tax row adds a title/amount pair and a
        /// name/value pair, and sums its negated amount and its tax. A "DIF" row sets Dif to its
        /// negated amount. Every other row is summed per Account in PaymentKeyValueList. Errors
        /// show a dialog and return an empty list.
        /// </summary>
        public async Task<List<BugforingModel>> GetSalesForAccounting(DateTime start, DateTime end, bool withSalesReconciliation)
        {
            try
            {
                if (_getData == null)
                {
                    _getData = new GetData();
                }

                List<BugforingModel> AccountingList = new List<BugforingModel>();
                BugforingModel bugforingClass = new BugforingModel();
                List<AccountCSVModel> datatable;
                if (withSalesReconciliation)
                {
                    datatable = await _getData.AccountSalesWithReconciliationAsync(start, end);
                }
                else
                {
                    datatable = await _getData.AccountSalesAsIsAsync(start, end);
                }
                int numLine = 1;
                int foerCtr = datatable.Count;
                foreach (AccountCSVModel line in datatable)
                {
                    foerCtr -= 1;
                    // A change of Id closes the current group and opens a new one; numLine starts
                    // at 1.
                    if (!numLine.Equals(line.Id))
                    {
                        numLine = line.Id;
                        AccountingList.Add(bugforingClass);
                        bugforingClass = new BugforingModel();
                    }
                    // The date comes from the first 10 characters of the row's date text, so any
                    // time part is ignored. Description is overwritten by each row, which means
                    // the "DIF" test below looks at the current row.
                    bugforingClass.Date = TryParse.ReturnDateTimeFromText(line.Date.Substring(0, 10));
                    bugforingClass.Description = line.Description;
                    if (line.TaxId > 0) //Afledte Moms 25 konto,(Sales, Purchase)
                    {
                        decimal totalAmount = line.Amount * -1;
                        bugforingClass.TaxKeyValueList.Add(new KeyValuePair<string, string>(line.TaxValueTitle, totalAmount.ToString()));
                        bugforingClass.TaxKeyValueList.Add(new KeyValuePair<string, string>(line.TaxName, line.TaxValue.ToString()));
                        bugforingClass.TaxValue += line.TaxValue;
                        bugforingClass.Amount += totalAmount;
                    }
                    else if (bugforingClass.Description == "DIF")
                    {
                        bugforingClass.Dif = -1 * line.Amount;
                    }
                    else if (bugforingClass.PaymentKeyValueList.Any(kv => kv.Key == line.Account))
                    {
                        // Amounts are kept as strings, so adding to an account parses the stored
                        // text, removes the pair and appends a new one with the sum. For example,
                        // 100 and then 50 on the same account become one pair of 150, now at the
                        // end of the list.
                        var val = TryParse.Return2DecimalFromText(bugforingClass.PaymentKeyValueList.FirstOrDefault(kv => kv.Key == line.Account).Value);
                        bugforingClass.PaymentKeyValueList.RemoveAll(kv => kv.Key == line.Account);
                        bugforingClass.PaymentKeyValueList.Add(new KeyValuePair<string, string>(line.Account, (line.Amount + val).ToString())); //salamt, sales amount
                    }
                    else
                    {
                        bugforingClass.PaymentKeyValueList.Add(new KeyValuePair<string, string>(line.Account, line.Amount.ToString())); //salamt, sales amount
                    }

                    // foerCtr counts the rows still left. At the last row the open group is added
                    // here, because no later change of Id will add it.
                    if (foerCtr.Equals(0))
                    {
                        numLine = line.Id;
                        AccountingList.Add(bugforingClass);
                        bugforingClass = new BugforingModel();
                    }
                }

                return AccountingList;
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return new List<BugforingModel>();
            }
        }

        /// <summary>
        /// Lays out the grouped entries on PDF pages of up to 45 rows each. Every page repeats the
        /// company line, the date range, a totals row and the column headings. Example: 100 entries
        /// give pages of 45, 45 and 10 rows, numbered 1(3), 2(3) and 3(3); a single page gets no
        /// number. Errors show a dialog, and since Save is the last step, no file is written.
        /// </summary>
        public void CreateAccountingPDF(string fileName, List<BugforingModel> AccountingList, DateTime start, DateTime end)
        {
            try
            {
                var countTax = 0;
                var countPay = 0;
                var limitLines = 45;
                var fixedLines = 7;
                var totalLines = fixedLines + limitLines;

                var bLine = 0;
                var idi = 0;
                var totalPages = 0;
                // curPages counts the pages still to draw, and lastPage is the total shown in each
                // page number; both start at ceil(count / 45).
                var curPages = (int)Math.Ceiling((double)AccountingList.Count() / limitLines);
                var lastPage = (int)Math.Ceiling((double)AccountingList.Count() / limitLines);
                string fontFamily = "Times New Roman";
                float fontSize = 10;
                int yRow = 15;

                int taxId = 20;
                int DateId = 60;
                int descId = 120;
                int payId = 195;
                int taxsId = 390;
                int taxeId = 470;
                int amounts = 500;
                int amountId = 530;
                int pageId = 530;
                int bottomId = 820;

                var alignRight = new PdfSharp.Drawing.XStringFormat();
                alignRight.Alignment = PdfSharp.Drawing.XStringAlignment.Far;

                PdfSharp.Drawing.XFont drawFont = new PdfSharp.Drawing.XFont(fontFamily, fontSize);
                PdfSharp.Drawing.XPen linePen = new PdfSharp.Drawing.XPen(PdfSharp.Drawing.XColor.FromArgb(0, 0, 0), 1);
                PdfSharp.Drawing.XPoint startPoint;

                using (PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument())
                {
                    while (AccountingList.Skip(bLine).Count() > 0 && curPages > 0)
                    {
                        double ypos = 30;
                        PdfSharp.Pdf.PdfPage oPage = document.AddPage();

                        PdfSharp.Drawing.XGraphics drawing;
                        drawing = PdfSharp.Drawing.XGraphics.FromPdfPage(oPage);
                        ypos += yRow;
                        drawing.DrawString($"{GlobalInfo.CountryLanguage[nameof(AppLanguageModel.RegistrationNo)]} {GlobalInfo.CompanyInfo.CVR}, {GlobalInfo.CompanyInfo.Navn}", drawFont, PdfSharp.Drawing.XBrushes.Black, taxId, ypos);

                        string dateFromTo = start.ToShortDateString() + "   " + end.ToShortDateString();
                        drawing.DrawString($"{GlobalInfo.CountryLanguage[nameof(AppLanguageModel.DateFrom)]} {dateFromTo}", drawFont, PdfSharp.Drawing.XBrushes.Black, 380, ypos);

                        // show data header
                        idi += 2;
                        ypos += yRow;
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.Turnover)].ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, 20, ypos);
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.SalesTax)].ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, 140, ypos);
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.Purchase)].ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, 260, ypos);
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.PurchaseVat)].ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, 380, ypos);
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.TotalVat)].ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, 500, ypos);

                        // show data header
                        idi += 2;
                        ypos += yRow;
                        // The totals cover the whole list, not just this page. Entries with Id 0
                        // feed the first two columns and entries with Id above 0 the next two. The
                        // last column is the Id-0 tax minus the other tax: for example, 250 and 40
                        // print 210.
                        string t = string.Format("{0:0.00}", AccountingList.Where(x => x.Id > 0).Sum(x => x.TaxValue)); //tax   3                     25% - udgående
                        string d = string.Format("{0:0.00}", AccountingList.Where(x => x.Id > 0).Sum(x => x.Amount)); //amount 4
                        string st = string.Format("{0:0.00}", AccountingList.Where(x => x.Id == 0).Sum(x => x.Amount)); //tax   3              25% - indgående(vat)
                        string tt = string.Format("{0:0.00}", AccountingList.Where(x => x.Id == 0).Sum(x => x.TaxValue)); //amount 4           salg
                        string tk = string.Format("{0:0.00}", AccountingList.Where(x => x.Id == 0).Sum(x => x.TaxValue) - AccountingList.Where(x => x.Id > 0).Sum(x => x.TaxValue)); //amount 4  Moms at vat
                        drawing.DrawString(st, drawFont, PdfSharp.Drawing.XBrushes.Black, 20, ypos);
                        drawing.DrawString(tt, drawFont, PdfSharp.Drawing.XBrushes.Black, 140, ypos);
                        drawing.DrawString(d, drawFont, PdfSharp.Drawing.XBrushes.Black, 260, ypos);
                        drawing.DrawString(t, drawFont, PdfSharp.Drawing.XBrushes.Black, 380, ypos);
                        drawing.DrawString(tk, drawFont, PdfSharp.Drawing.XBrushes.Black, 500, ypos);

                        // show data header
                        idi += 3;
                        ypos += yRow;
                        ypos += yRow;
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.Id)], drawFont, PdfSharp.Drawing.XBrushes.Black, taxId, ypos);
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.Date)], drawFont, PdfSharp.Drawing.XBrushes.Black, DateId, ypos);
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.Description)], drawFont, PdfSharp.Drawing.XBrushes.Black, descId, ypos);
                        var ctr = 0;
                        // Column headings come from the entry with the most tax pairs, then the
                        // one with the most payment pairs, placed 100 points apart from x = 195.
                        // Each row prints its own pairs at the same spacing, so values line up
                        // under the headings only when entries share the same key order.
                        foreach (var o in AccountingList.OrderByDescending(m => m.TaxKeyValueList.Count).FirstOrDefault().TaxKeyValueList)
                        {
                            drawing.DrawString(o.Key, drawFont, PdfSharp.Drawing.XBrushes.Black, payId + ctr, ypos);
                            ctr += 100;
                        }
                        foreach (var o in AccountingList.OrderByDescending(m => m.PaymentKeyValueList.Count).FirstOrDefault().PaymentKeyValueList)
                        {
                            drawing.DrawString(o.Key, drawFont, PdfSharp.Drawing.XBrushes.Black, payId + ctr, ypos);
                            ctr += 100;
                        }
                        drawing.DrawString(GlobalInfo.CountryLanguage[nameof(AppLanguageModel.Amount)], drawFont, PdfSharp.Drawing.XBrushes.Black, amountId, ypos);

                        countPay++;
                        ypos += 3;
                        drawing.DrawLine(linePen, taxId, ypos, 600, ypos);

                        // show data
                        ypos += yRow;
                        ctr = 0;
                        // Rows start at y = 123 and step down 15 points each, so the 45th row
                        // lands at 783, above the page number at 820.
                        foreach (BugforingModel oj in AccountingList.Skip(bLine).Take(limitLines))
                        {
                            bLine++;

                            var x1 = new PdfSharp.Drawing.XPoint(payId + 30, ypos - 7);
                            var x2 = new PdfSharp.Drawing.XPoint(taxsId + 30, ypos - 7);
                            var x3 = new PdfSharp.Drawing.XPoint(taxeId + 20, ypos - 7);
                            // At x = 570 with Far alignment, the amount is right-aligned and ends
                            // at that point.
                            startPoint = new PdfSharp.Drawing.XPoint(amountId + 40, ypos - 7);

                            drawing.DrawString(oj.Id.ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, taxId, ypos);
                            drawing.DrawString(oj.Date.ToString(GlobalInfo.DateOnlyFormat), drawFont, PdfSharp.Drawing.XBrushes.Black, DateId, ypos);
                            drawing.DrawString(oj.Description, drawFont, PdfSharp.Drawing.XBrushes.Black, descId, ypos);

                            ctr = 0;
                            foreach (KeyValuePair<string, string> tax in oj.TaxKeyValueList)
                            {
                                drawing.DrawString(tax.Value, drawFont, PdfSharp.Drawing.XBrushes.Black, payId + ctr, ypos);
                                ctr += 100;
                            }
                            foreach (KeyValuePair<string, string> payment in oj.PaymentKeyValueList)
                            {
                                drawing.DrawString(payment.Value, drawFont, PdfSharp.Drawing.XBrushes.Black, payId + ctr, ypos);
                                ctr += 100;
                            }

                            drawing.DrawString(oj.Amount.ToString(), drawFont, PdfSharp.Drawing.XBrushes.Black, startPoint, alignRight);

                            // idi counts the header lines (2 + 2 + 3 = 7, the same as fixedLines)
                            // plus the rows. The break at totalLines (52) therefore falls together
                            // with the end of Take(45), and idi is reset for each page.
                            idi++;

                            ypos += yRow;
                            if (idi == totalLines)
                            {
                                break;
                            }
                        }
                        idi = 0;

                        // page count
                        if (curPages > 0)
                        {
                            totalPages++;
                            // A number is drawn on every page once there is more than one page; a
                            // one-page report gets none.
                            if ((totalPages == 1 && curPages > 1) || totalPages > 1)
                            {
                                drawing.DrawString(totalPages.ToString() + "(" + lastPage.ToString() + ")", drawFont, PdfSharp.Drawing.XBrushes.Black, pageId, bottomId);
                            }
                        }

                        curPages -= 1;
                        if (curPages == 0)
                        {
                            totalPages = 0;
                            lastPage = 0;
                        }
                    }

                    document.Save(fileName);
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Writes the account rows as a semicolon-separated file. The header lists the
        /// AccountCSVModel public property names except TaxValueTitle. Then each row gets one line
        /// with the ToString of each property in that same order. Writing the header replaces any
        /// existing file, and each row reopens the file to append. A null property value throws
        /// NullReferenceException, which is not caught here.
        /// </summary>
        public async Task CreateAccountantCsv(string filePath, DateTime start, DateTime end, bool withSalesReconciliation)
        {
            if (_getData == null)
            {
                _getData = new GetData();
            }
            var model = new AccountCSVModel();
            Type t = model.GetType();
            PropertyInfo[] properties = t.GetProperties().Where(p => p.Name != "TaxValueTitle").ToArray();
            WriteToCsv(filePath, false, properties.Select(p => p.Name).ToArray());
            List<AccountCSVModel> datatable;
            if (withSalesReconciliation)
            {
                datatable = await _getData.AccountSalesWithReconciliationAsync(start, end);
            }
            else
            {
                datatable = await _getData.AccountSalesAsIsAsync(start, end);
            }

            foreach (AccountCSVModel line in datatable)
            {
                WriteToCsv(filePath, true, properties.Select(p => p.GetValue(line).ToString()).ToArray());
            }
            Console.WriteLine("CSV file created successfully.");
        }

        /// <summary>
        /// Opens the file, writes one joined line and closes it on every call; append false
        /// overwrites the file. StreamWriter writes UTF-8 without a byte order mark by default.
        /// </summary>
        private void WriteToCsv(string filePath, bool append, params string[] data)
        {
            using (StreamWriter writer = new StreamWriter(filePath, append))
            {
                writer.WriteLine(string.Join(";", data));
            }
        }

        /// <summary>
        /// The round trip through text drops fractions of a second, so 12:30:45.678 becomes
        /// 12:30:45.000, and the Kind becomes Unspecified. Both sides use the current culture, so
        /// the time separators match.
        /// </summary>
        public DateTime CreateInvoiceDate(DateTime date)
        {
            var dateT = date.ToString("yyyy-MM-dd HH:mm:ss");
            return DateTime.ParseExact(dateT, "yyyy-MM-dd HH:mm:ss", null);
        }

        /// <summary>
        /// Appends one line of the form time;query:info;message to the log file. A null ex leaves
        /// the message empty. Any failure while writing is swallowed, so logging never throws.
        /// </summary>
        public void WriteLog(string info, Exception ex)
        {
            try
            {
                using (StreamWriter outputFile = new StreamWriter(GlobalInfo.EvmeBexLogFilePath, true))
                {
                    outputFile.WriteLine($"{DateTime.Now};query:{info};{ex?.Message}");
                }
            }
            catch (Exception ex1)
            {
            }
        }

        #endregion Global functions
    }
}
