/*
 * A WPF page that edits either customers (mode 1) or suppliers (mode 2), chosen by the constructor
 * argument. It first loads the localized messages, then sets the label texts for the mode, then
 * reads customers and suppliers into cached lists and '|'-joined strings for the type-ahead
 * search. Picking an entry fills the form, whether by Return or double-click in the list, Return
 * in the search box, or the search button; for a customer it also loads the account lines into
 * linesList, which printing and CSV export read. Saving goes through UpdateAndInsert, which
 * chooses update or add by the number in tbnr and then reloads the lists. Printing copies
 * linesList into printLines and lets the PrintPage handler use it up page by page, with pageAntal,
 * pageNumber, totalPages and linesPerPage kept in fields between calls.
 */
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ixbenix.View;

namespace Ixbenix.Pages
{
    /// <summary>
    /// Interaction logic for CustomersAndSuppliers.xaml
    /// </summary>
    public partial class CustomersAndSuppliers : UserControl, ISwitchable
    {
        BackGroundFunctions backGroundFunctions;
        /// <summary>
        /// One PrintDocument is reused by every print job. Its PrintPage handler is hooked once in
        /// the constructor, so each Print call runs PrintDocument1_PrintPage once per page.
        /// </summary>
        PrintDocument printDocument = new PrintDocument();
        /// <summary>
        /// The PrintPage handler compares linesPerPage with this after each data row. The two
        /// header rows take rows 0 and 1, so data fills rows 2 to 48, which is 47 rows per page.
        /// </summary>
        int maxLinesPerPage = 48;
        /// <summary>
        /// The row index on the page being drawn. The y position is tblTop + 20 * linesPerPage, so
        /// row 5 sits at 150. It is reset to 0 after each page.
        /// </summary>
        int linesPerPage = 0;
        /// <summary>
        /// Message texts keyed "m1", "m2" and so on, filled in the constructor. The dictionary is
        /// empty until then, so any indexer read before loading throws.
        /// </summary>
        Dictionary<string, string> messageName = new Dictionary<string, string>();

        GlobalFunctions globalFunctions = new GlobalFunctions();
        /// <summary>
        /// 1 for customers and 2 for suppliers, set only in ShowMode. It stays 0 until the messages
        /// have loaded, and also when choose is any other value; handlers that test for 1 or 2 then
        /// skip their mode-specific work.
        /// </summary>
        int chooseId;
        /// <summary>
        /// Pages still to print in the current job. PrintPage lowers it by one per call, and
        /// HasMorePages follows it.
        /// </summary>
        int pageAntal;
        /// <summary>
        /// The 1-based number of the page being printed. It is raised at the start of each page and
        /// set back to 0 when the job ends.
        /// </summary>
        int pageNumber;
        /// <summary>
        /// The page count of the whole job, printed after the page number in the form "2(3)".
        /// </summary>
        int totalPages;
        /// <summary>
        /// Account lines of the customer on the form, replaced by GetCustomersLines. The page's
        /// DataContext binds to this list, printing and CSV export read it, and ClearAll empties
        /// it.
        /// </summary>
        List<CustomersLines> linesList = new List<CustomersLines>();
        // The lines a print job draws and takes off page by page; linesList stays for the next
        // print or export.
        List<CustomersLines> printLines = new List<CustomersLines>();
        /// <summary>
        /// Cached by LoadCustomersAndSuppliers. CheckKortId, UpdateAndInsert (for the record Id),
        /// FindCustomer and the search button all look customers up here, not in the database.
        /// </summary>
        List<CustomerModel> customers = new List<CustomerModel>();
        /// <summary>
        /// Cached suppliers, which the search button looks up by Id.
        /// </summary>
        List<SupplierModel> suppliers = new List<SupplierModel>();

        public CustomersAndSuppliers(int choose)
        {
            InitializeComponent();

            tbSearch.Focus();
            // Hooked only once, so repeated prints do not stack handlers.
            printDocument.PrintPage += new PrintPageEventHandler(PrintDocument1_PrintPage);

            // The messages are loaded on the UI dispatcher, because Language.GetUserLanguage
            // receives this control. The screen's texts are set once they are there, so the "m.."
            // keys read in ShowMode must exist in messageName, or the indexer throws
            // KeyNotFoundException.
            Thread thread = new Thread(() => this.Dispatcher.Invoke(new Action(async () =>
            {
                messageName = await Helper.Language.GetUserLanguage(this, "Kunder", "");
                // ShowMode sets chooseId, so the search and pick handlers only act in a mode once
                // this line has run.
                ShowMode(choose);
                // Runs after ShowMode, so the type-ahead lists are filled only once the mode is
                // known.
                await LoadCustomersAndSuppliers();
            })));
            thread.Start();


            backGroundFunctions = new BackGroundFunctions();
        }

        /// <summary>
        /// Mode 1 shows the price level and starts both date pickers at today, so the first account
        /// lines cover a single day. Mode 2 hides the customer-only parts: dates, the loan and
        /// all-customers tabs, card id, max credit, the lines grid and the password. Any other
        /// value changes nothing.
        /// </summary>
        private void ShowMode(int choose)
        {
            if (choose == 1)
            {

                ttPriceLevel.Visibility = System.Windows.Visibility.Visible;
                ComboBoxPriceLevel.Visibility = System.Windows.Visibility.Visible;

                fromDate.Text = DateTime.Today.ToShortDateString();
                toDate.Text = DateTime.Today.ToShortDateString();
                ttnr.Text = messageName["m13"];
                ttNameNo.Text = messageName["m15"];
                ttCity.Text = messageName["m16"];
                ttName.Text = messageName["m17"];
                ttAdr.Text = messageName["m18"];
                ttPost.Text = messageName["m19"];
                ttTlf.Text = messageName["m20"];
                ttCVR_CPR.Text = messageName["m22"];
                ttEmail.Text = messageName["m23"];
                ttwebsite.Text = messageName["m24"];
                ttMaxKredit.Text = messageName["m25"];
                ttKortId.Text = messageName["m26"];
                chooseId = choose;

            }
            else if (choose == 2)
            {
                StackPanelDate.Visibility = System.Windows.Visibility.Collapsed;
                // This tab header is a fixed text, not taken from messageName.
                OneCustomerTab.Header = "Leverandør";
                loanCustomersTab.Visibility = System.Windows.Visibility.Hidden;
                AllCustomersTab.Visibility = System.Windows.Visibility.Hidden;
                tbKortId.Visibility = System.Windows.Visibility.Collapsed;
                ttKortId.Visibility = System.Windows.Visibility.Collapsed;
                btnPrintOne.Visibility = System.Windows.Visibility.Hidden;

                ttnr.Text = messageName["m28"];
                ttNameNo.Text = messageName["m30"];
                ttCity.Text = messageName["m31"];
                ttName.Text = messageName["m32"];
                ttAdr.Text = messageName["m33"];
                ttPost.Text = messageName["m34"];
                ttTlf.Text = messageName["m35"];
                ttCVR_CPR.Text = messageName["m37"];
                ttEmail.Text = messageName["m38"];
                ttwebsite.Text = messageName["m39"];

                ttMaxKredit.Visibility = System.Windows.Visibility.Hidden;
                tbMaxKredit.Visibility = System.Windows.Visibility.Hidden;
                TotalLoan.Visibility = System.Windows.Visibility.Hidden;
                gridCustomerLines.Visibility = System.Windows.Visibility.Hidden;
                ttPassword.Visibility = System.Windows.Visibility.Hidden;
                tbPassword.Visibility = System.Windows.Visibility.Hidden;
                ttKortId.Text = messageName["m40"];
                chooseId = choose;
            }

        }

        /// <summary>
        /// This Windows spooler call changes the default printer for the user on the whole system,
        /// not only for this page. BtPrint_Click uses it when the current default differs from the
        /// configured A4 printer.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name); //Set the Printer Name

        /// <summary>
        /// Draws one page per call: the customer name row, a column header row, up to 47 rows taken
        /// from printLines, then the page number and, on the last page only, a total row. The state
        /// for the next call stays in the fields.
        /// </summary>
        private void PrintDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            try
            {
                string fontName = "Tahoma";
                float fontSize = 10;

                // The row height; row n is drawn at y = tblTop + n * lines. The other numbers
                // below are x positions of the columns.
                int lines = 20;
                int tblTop = 50;
                int dato = 20;
                int bilagnr = 140;
                int title = 190;
                int kommentar = 380;
                int pagenr = 740;
                // With pagenr this places the page number near the bottom of the page, below the
                // 1030 reached by a full last page with its total row.
                int pagenrDown = 1120;

                StringFormat rightAlign = new StringFormat();
                rightAlign.Alignment = StringAlignment.Far;

                Font font = new Font(fontName, fontSize);
                Pen bluePen = new Pen(Brushes.Blue, 2);

                e.Graphics.DrawLine(bluePen, 20, tblTop, 800, tblTop);
                e.Graphics.DrawString("Kundenavn: " + tbNavn.Text, font, System.Drawing.Brushes.Black, title, tblTop + lines * linesPerPage);
                linesPerPage++;

                e.Graphics.DrawLine(bluePen, 20, tblTop + lines * linesPerPage, 800, tblTop + lines * linesPerPage);
                e.Graphics.DrawLine(bluePen, 20, tblTop, 800, tblTop);
                e.Graphics.DrawString("Dato", font, System.Drawing.Brushes.Black, dato, tblTop + lines * linesPerPage);
                e.Graphics.DrawString("Bilagnr", font, System.Drawing.Brushes.Black, bilagnr, tblTop + lines * linesPerPage);
                e.Graphics.DrawString("Beløb", font, System.Drawing.Brushes.Black, 300, tblTop + lines * linesPerPage);
                e.Graphics.DrawString("Kommentar", font, System.Drawing.Brushes.Black, kommentar, tblTop + lines * linesPerPage);
                linesPerPage++;

                e.Graphics.DrawLine(bluePen, 20, tblTop + lines * linesPerPage, 800, tblTop + lines * linesPerPage);
                PointF belob;
                int count = 0;
                // count includes the row that triggers the break, so RemoveRange below takes off
                // exactly the rows drawn on this page.
                foreach (CustomersLines item in printLines)
                {
                    count++;
                    // Amounts are drawn right-aligned, so they end at x = 350 and line up on the
                    // right, under the "Beløb" header at 300.
                    belob = new PointF(350, tblTop + lines * linesPerPage);
                    e.Graphics.DrawString(item.Dato, font, System.Drawing.Brushes.Black, dato, tblTop + lines * linesPerPage);
                    e.Graphics.DrawString(item.Bilagnr.ToString(), font, System.Drawing.Brushes.Black, bilagnr, tblTop + lines * linesPerPage);
                    e.Graphics.DrawString(item.Title, font, System.Drawing.Brushes.Black, title, tblTop + lines * linesPerPage);
                    e.Graphics.DrawString(item.Belob.ToString(), font, System.Drawing.Brushes.Black, belob, rightAlign);
                    e.Graphics.DrawString(item.Kommentar, font, System.Drawing.Brushes.Black, kommentar, tblTop + lines * linesPerPage);


                    // The check comes after drawing, so the line at maxLinesPerPage is still
                    // printed before the loop stops.
                    if (linesPerPage == maxLinesPerPage)
                        break;
                    linesPerPage++;
                }
                // Printed lines are taken off the print job's copy; linesList keeps them.
                printLines.RemoveRange(0, count);


                if (pageAntal > 0)
                {
                    pageNumber++;
                    // A one-page job gets no page number. A longer job numbers every page, for
                    // example "1(3)", "2(3)" and "3(3)".
                    if ((pageNumber == 1 && pageAntal > 1) || pageNumber > 1)
                        e.Graphics.DrawString(pageNumber + "(" + totalPages + ")", font, System.Drawing.Brushes.Black, pagenr, pagenrDown);
                    // pageAntal is 1 only on the last page. The total then goes one row below the
                    // last data row and shows tbTotalLon, the sum GetCustomersLines computed.
                    if (pageAntal == 1)
                    {
                        linesPerPage++;
                        e.Graphics.DrawLine(bluePen, 20, tblTop + lines * linesPerPage, 800, tblTop + lines * linesPerPage);
                        e.Graphics.DrawString("Total", font, System.Drawing.Brushes.Black, bilagnr, tblTop + lines * linesPerPage);
                        belob = new PointF(350, tblTop + lines * linesPerPage);

                        e.Graphics.DrawString(tbTotalLon.Text, font, System.Drawing.Brushes.Black, belob, rightAlign);
                    }
                }

                linesPerPage = 0;
                pageAntal -= 1;
                // PrintDocument calls this handler again while HasMorePages is true, so the job
                // ends once pageAntal reaches 0.
                e.HasMorePages = pageAntal > 0;
                if (pageAntal == 0)
                {
                    // Reset so the next job starts numbering at 1.
                    pageNumber = 0;
                    totalPages = 0;
                }

                // The page's font, pen and format hold GDI handles, so they are freed here.
                font.Dispose();
                bluePen.Dispose();
                rightAlign.Dispose();

            }
            catch (System.Exception ex)
            {
                // An exception ends the job, since HasMorePages then keeps its default of false.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns false only in customer mode, when a non-empty card id already belongs to a
        /// different customer in the cached list. In that case it names the holder (m1, name, m2,
        /// number), clears the card box and focuses it. The same customer, an unknown card or
        /// supplier mode give true.
        /// </summary>
        private bool CheckKortId(string kort, int customerId)
        {
            bool retval = true;
            try
            {
                if (chooseId == 1)
                {
                    if (kort != "")
                    {
                        // Only the first customer in list order that carries this card is checked.
                        CustomerModel cm = customers.FirstOrDefault(c => c.CardId == kort);
                        if (cm != null)
                        {
                            if (cm.CustomerId != customerId)
                            {
                                MessageBox.Show(messageName["m1"] + cm.Name + messageName["m2"] + cm.CustomerId);
                                tbKortId.Text = "";
                                tbKortId.Focus();
                                retval = false;
                            }
                        }
                    }
                }
                return retval;
            }
            catch (System.Exception)
            {

                return retval;
            }
        }

        /// <summary>
        /// Builds both models from the form and saves only the one for the current mode. A customer
        /// number above 0 means update, anything else means add. After a successful save the form
        /// is cleared and the lists are reloaded. Because the method is async void, BtInser_Click
        /// does not wait for it.
        /// </summary>
        private async void UpdateAndInsert()
        {

            int customerId = TryParse.ReturnIntFromText(tbnr.Text);
            try
            {
                if (!CheckKortId(tbKortId.Text, customerId))
                    return;

                // The database Id comes from the cached customer with this number, or 0 when none
                // matches.
                var customer = new CustomerModel
                {
                    Id = customers.FirstOrDefault(c => c.CustomerId == customerId)?.Id ?? 0,
                    CustomerId = customerId,
                    Name = tbNavn.Text,
                    Address = tbAdd.Text,
                    City = tbBy.Text,
                    PostalCode = tbPost.Text,
                    PhoneNo = tbTlf.Text,
                    PersonalId = tbCPRR_CVR.Text,
                    WebSite = tbHjemmeside.Text,
                    Comment = tbKommentar.Text,
                    Email = tbEmail.Text,
                    MaxCredit = TryParse.ReturnDecimalFromText(tbMaxKredit.Text),
                    CardId = tbKortId.Text,
                    PasswordValue = tbPassword.Password,
                    PriceLevel = ComboBoxPriceLevel.SelectedIndex,
                    IsActive = true
                };
                // For a supplier the number in tbnr is the Id itself.
                var supplier = new SupplierModel
                {
                    Id = customerId,
                    Name = tbNavn.Text,
                    Address = tbAdd.Text,
                    City = tbBy.Text,
                    PostalCode = tbPost.Text,
                    PhoneNo = tbTlf.Text,
                    VatNo = tbCPRR_CVR.Text,
                    WebSite = tbHjemmeside.Text,
                    Comment = tbKommentar.Text,
                    Email = tbEmail.Text,
                    IsActive = true
                };
                if (customerId > 0)
                {



                    if (chooseId == 1)
                    {
                        await new UpdateData().CustomerAsync(customer);
                        ClearAll();
                    }
                    else
                    {
                        await new UpdateData().SupplierAsync(supplier);
                        ClearAll();
                    }
                }
                else
                {
                    if (chooseId == 1)
                    {
                        await new AddData().CustomerAsync(customer);
                        ClearAll();
                    }
                    else
                    {
                        await new AddData().SupplierAsync(supplier);
                        ClearAll();
                    }
                }
                // Reloading puts the saved record into the search strings and the tabs. It runs
                // only when the save did not throw.
                await LoadCustomersAndSuppliers();

            }
            catch (System.Exception r)
            {
                MessageBox.Show(r.Message);
            }
        }

        private void BtInser_Click(object sender, RoutedEventArgs e)
        {
            // Not awaited, so the focus below moves before the save finishes.
            UpdateAndInsert();
            tbSearch.Focus();

        }

        

        private void BtMenu_Click(object sender, RoutedEventArgs e)
        {
            Switcher.Switch(nameof(Welcome));
        }


        /// <summary>
        /// Return on a type-ahead entry splits its '|' string in the layout
        /// LoadCustomersAndSuppliers builds. Customer entries have 15 fields: 0 to 8 contact data,
        /// 9 empty, 10 max credit, 11 password, 12 card id, 13 price level, 14 number. Supplier
        /// entries have 11 fields, with the Id at 9 and an empty field at 10.
        /// </summary>
        private void ListboxItemAuto_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.OriginalSource is ListBoxItem)
                {
                    string currentListBoxItem = (e.OriginalSource as ListBoxItem).Content as string;
                    if (e.Key == Key.Return)
                    {

                        char[] charArray = new char[] { '|' };
                        string[] fields = currentListBoxItem.Split(charArray);


                        // An entry with too few fields throws IndexOutOfRangeException, which the
                        // catch shows. The form may then be filled only in part.
                        tbMaxKredit.Text = fields[10];
                        tbNavn.Text = fields[0];
                        tbAdd.Text = fields[1];
                        tbBy.Text = fields[2];
                        tbPost.Text = fields[3];
                        tbTlf.Text = fields[4];
                        tbCPRR_CVR.Text = fields[5];
                        tbKommentar.Text = fields[6];
                        tbHjemmeside.Text = fields[7];
                        tbEmail.Text = fields[8];
                        if (chooseId == 1)
                        {
                            // The customer number sits at index 14, the last field of a customer
                            // entry.
                            tbnr.Text = fields[14];
                            tbPassword.Password = fields[11];
                            tbKortId.Text = fields[12];
                            ComboBoxPriceLevel.SelectedIndex = TryParse.ReturnIntFromText(fields[13] ?? "");
                            // GetCustomersLines is async void, so the lines and totals appear
                            // after this handler returns.
                            GetCustomersLines(TryParse.ReturnIntFromText(fields[14]));
                        }
                        else if (chooseId == 2)
                        {
                            // Index 9 holds the supplier Id. tbMaxKredit above gets field 10,
                            // which is empty for suppliers.
                            tbnr.Text = fields[9];
                        }
                        tbSearch.Text = "";
                        listboxItemAuto.Visibility = Visibility.Collapsed;
                        listboxItemAuto.ItemsSource = null;


                    }
                    else if (e.Key == Key.Escape)
                    {
                        listboxItemAuto.Visibility = Visibility.Collapsed;
                        listboxItemAuto.ItemsSource = null;
                        tbSearch.Focus();
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Does the same as Return in ListboxItemAuto_KeyDown, but uses the list's selected item.
        /// Errors here show no message.
        /// </summary>
        private void ListboxAuto_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                ListBox item = sender as ListBox;
                object currentListBoxItem = item.SelectedItem;



                char[] charArray = new char[] { '|' };
                // A null current item becomes an empty string. Splitting it gives one field, so
                // fields[10] throws and the catch ignores it.
                string[] fields = (currentListBoxItem?.ToString() ?? "").Split(charArray);

                tbMaxKredit.Text = fields[10];
                tbNavn.Text = fields[0];
                tbAdd.Text = fields[1];
                tbBy.Text = fields[2];
                tbPost.Text = fields[3];
                tbTlf.Text = fields[4];
                tbCPRR_CVR.Text = fields[5];
                tbKommentar.Text = fields[6];
                tbHjemmeside.Text = fields[7];
                tbEmail.Text = fields[8];
                if (chooseId == 1)
                {
                    tbnr.Text = fields[14];
                    tbPassword.Password = fields[11];
                    tbKortId.Text = fields[12];
                    ComboBoxPriceLevel.SelectedIndex = TryParse.ReturnIntFromText(fields[13] ?? "");
                    GetCustomersLines(TryParse.ReturnIntFromText(fields[14]));
                }
                else if (chooseId == 2)
                {
                    tbnr.Text = fields[9];
                }



                tbSearch.Text = "";
                listboxItemAuto.Visibility = Visibility.Collapsed;
                listboxItemAuto.ItemsSource = null;
                tbSearch.Focus();
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Shows the customer's account lines between the two dates, their total and the part on
        /// credit.
        /// </summary>
        private async void GetCustomersLines(int id)
        {
            // A missing date falls back to today.
            linesList = await new GetData().CustomerLinesAsync(id, fromDate.SelectedDate ?? DateTime.Today, toDate.SelectedDate ?? DateTime.Today);
            // Setting null first makes the bindings read the list again, even when the same object
            // is assigned.
            DataContext = null;
            DataContext = linesList;
            // The sum of an empty list is 0.
            tbTotalLon.Text = linesList.Sum(x => x.Belob).NumberFormat();
            tbKreditSaldo.Text = linesList.Sum(x => x.Kredit).NumberFormat();
        }

        /// <summary>
        /// Reads the customers and suppliers into the type-ahead lists, in the '|' layout the pick
        /// handlers split, and fills the all-customers and credit tabs.
        /// </summary>
        private async Task LoadCustomersAndSuppliers()
        {
            var getData = new GetData();
            customers = await getData.CustomersAsync();
            suppliers = await getData.SuppliersAsync();
            // The empty string at index 9 keeps max credit at index 10, the same index the pick
            // handlers read in both modes.
            GlobalInfo.CustomerNameList = customers.Select(c => string.Join("|", c.Name, c.Address, c.City, c.PostalCode, c.PhoneNo, c.PersonalId,
                c.Comment, c.WebSite, c.Email, "", c.MaxCredit, c.PasswordValue, c.CardId, c.PriceLevel, c.CustomerId)).ToList();
            GlobalInfo.SupplierNameList = suppliers.Select(s => string.Join("|", s.Name, s.Address, s.City, s.PostalCode, s.PhoneNo, s.VatNo,
                s.Comment, s.WebSite, s.Email, s.Id, "")).ToList();
            // Only these columns are projected, so the all-customers grid shows no password or
            // card id.
            AllCustomers.ItemsSource = customers.Select(c => new { c.CustomerId, c.Name, c.Address, c.PostalCode, c.City, c.PhoneNo, c.Email, c.MaxCredit }).ToList();
            var credit = await getData.CustomersWithCreditAsync();
            loanCustomers.ItemsSource = credit;
            // The total sum of the credit customers' balances.
            tbTotalLoan.Text = credit.Sum(x => x.Saldo).NumberFormat();
        }


        /// <summary>
        /// Feeds the list for the current mode to the shared type-ahead helper, which returns the
        /// list box that then replaces the field. While chooseId is still 0 nothing happens.
        /// </summary>
        private void TbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (chooseId == 1)
            {
                listboxItemAuto = globalFunctions.TxtBox_TextChanged(listboxItemAuto, tbSearch.Text, GlobalInfo.CustomerNameList);

            }
            if (chooseId == 2)
            {

                listboxItemAuto = globalFunctions.TxtBox_TextChanged(listboxItemAuto, tbSearch.Text, GlobalInfo.SupplierNameList);

            }
        }

        private void TbSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            listboxItemAuto = globalFunctions.TxtBox_PreviewKeyDown(sender, e, listboxItemAuto);

        }


        private void BtDelete_Click(object sender, RoutedEventArgs e)
        {
            ClearAll();

        }

        /// <summary>
        /// Empties the form. It also clears linesList, so printing and export report nothing until
        /// a customer is picked again; a print job in progress is not affected, since it reads its
        /// own copy.
        /// </summary>
        private void ClearAll()
        {
            tbnr.Text = "";
            tbNavn.Text = "";
            tbAdd.Text = "";
            tbBy.Text = "";
            tbPost.Text = "";
            tbTlf.Text = "";
            tbCPRR_CVR.Text = "";
            tbHjemmeside.Text = "";
            tbKommentar.Text = "";
            tbEmail.Text = "";
            tbSearch.Text = "";
            tbMaxKredit.Text = "";
            tbKortId.Text = "";
            tbKreditSaldo.Text = "0";
            tbTotalLon.Text = "0";
            tbPassword.Password = "";
            // Index 0 is the first price level.
            ComboBoxPriceLevel.SelectedIndex = 0;
            linesList.Clear();
            DataContext = null;
        }

        private void Item_GotFocus(object sender, RoutedEventArgs e)
        {
            // Lookup the data context for the currently focused list box item.
            // Set this object to be the selected item for the list box.
            ListViewItem item = (ListViewItem)sender;
            listViewItems.SelectedItem = item.DataContext;
        }

        /// <summary>
        /// Prints the account lines of the customer on the form, or shows m11 when there are none.
        /// </summary>
        private void BtPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (linesList.Count() > 0)
                {
                    // A new PrinterSettings holds the current default printer's name, which is
                    // compared with the configured A4 printer.
                    PrinterSettings printer = new PrinterSettings();
                    //Set Name on printer name 
                    if (printer.PrinterName != GlobalInfo.CompanyInfo.PrinterNameA4)
                    {
                        SetDefaultPrinter(GlobalInfo.CompanyInfo.PrinterNameA4);
                    }

                    // A page holds maxLinesPerPage - 1 = 47 lines, so 100 lines give 3 pages.
                    // PrintPage stops when this count runs out.
                    printLines = linesList.ToList();
                    pageAntal = (linesList.Count() + maxLinesPerPage - 2) / (maxLinesPerPage - 1);
                    totalPages = pageAntal;
                    // Print calls PrintPage once per page until HasMorePages is false.
                    printDocument.Print();
                }
                else
                {
                    MessageBox.Show(messageName["m11"]);
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Ctrl+L opens the text editor for this page's messages, using the same "Kunder" key as
        /// the constructor's load.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.L)
                {
                    LanguageView lv = new LanguageView("Kunder", "CustomersAndSuppliers");
                    lv.Show();
                }
            }
        }

        /// <summary>
        /// Return moves focus to the next control, whether or not a card id was entered.
        /// </summary>
        private void TbKortId_KeyDown(object sender, KeyEventArgs e)
        {
            var textBoxKey = sender as TextBox;
            if (e.Key == Key.Return)
            {
                if (tbKortId.Text != "")
                    textBoxKey.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                else
                    textBoxKey.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

        }

        /// <summary>
        /// Return with an empty search box jumps to the card id box. In customer mode, Return with
        /// text looks up a number or card id through FindCustomer and fills the form. In supplier
        /// mode this handler does nothing more.
        /// </summary>
        private void TbSearch_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                if (String.IsNullOrWhiteSpace(tbSearch.Text))
                {
                    tbKortId.Focus();
                    return;
                }
            }


            if (e.Key == Key.Return && chooseId == 1)
            {
                try
                {
                    CustomerModel cm = FindCustomer(tbSearch.Text);
                    if (cm != null)
                    {

                        tbMaxKredit.Text = cm.MaxCredit.ToString();
                        tbNavn.Text = cm.Name;
                        tbAdd.Text = cm.Address;
                        tbBy.Text = cm.City;
                        tbPost.Text = cm.PostalCode;
                        tbTlf.Text = cm.PhoneNo;
                        tbCPRR_CVR.Text = cm.PersonalId;
                        tbKommentar.Text = cm.Comment;
                        tbHjemmeside.Text = cm.WebSite;
                        tbEmail.Text = cm.Email;
                        tbnr.Text = cm.CustomerId.ToString();
                        tbPassword.Password = cm.PasswordValue;
                        tbKortId.Text = cm.CardId;
                        // The price level is turned into text and parsed back, and the result
                        // selects that index in the combo box.
                        ComboBoxPriceLevel.SelectedIndex =TryParse.ReturnIntFromText(cm.PriceLevel.ToString() ?? "");
                        GetCustomersLines(cm.CustomerId);
                        listboxItemAuto.Visibility = Visibility.Collapsed;
                        listboxItemAuto.ItemsSource = null;
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Shared by the form's inputs, so Return acts like Tab.
        /// </summary>
        private void Tb_KeyDown(object sender, KeyEventArgs e)
        {
            var textBoxKey = sender as Control;
            if (e.Key == Key.Return)
            {
                textBoxKey.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

        }

        /// <summary>
        /// Saving is only possible while the name is not empty.
        /// </summary>
        private void TbNavn_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!String.IsNullOrEmpty(tbNavn.Text))
            {
                btnInser.IsEnabled = true;
            }
            else
            {
                btnInser.IsEnabled = false;
            }
        }

        /// <summary>
        /// Part of ISwitchable. The body is empty, so any state passed in is ignored.
        /// </summary>
        public void UtilizeState(object state)
        {
        }

        private void BtnExportCSV_Click(object sender, RoutedEventArgs e)
        {
            ExportCSV();
        }

        /// <summary>
        /// Asks for a folder and writes "kundenr &lt;number&gt;.csv" there, one line per account
        /// line: number;date;voucher;title;amount, separated by ';'. Comments are not exported.
        /// Cancelling or choosing nothing shows m4, and no lines shows m6.
        /// </summary>
        private void ExportCSV()
        {
            try
            {
                string path = "";

                System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
                folderDlg.ShowDialog();
                // The path is built before the check below, but it is only used when a folder was
                // chosen.
                path = folderDlg.SelectedPath + "\\kundenr " + tbnr.Text + ".csv";

                if (String.IsNullOrEmpty(folderDlg.SelectedPath))
                {
                    MessageBox.Show(messageName["m4"]);
                    return;
                }

                if (linesList.Count() > 0)
                {
                    string text = ";";
                    var csv = new StringBuilder();

                    foreach (CustomersLines line in linesList)
                    {


                        // Takes the first ten characters of the date text. A shorter text throws
                        // ArgumentOutOfRangeException, which the catch shows.
                        csv.AppendLine(tbnr.Text + text + line.Dato.ToString().Substring(0, 10) + text + line.Bilagnr + text + line.Title + text + line.Belob);

                    }

                    // Overwrites any file with the same name in that folder.
                    File.WriteAllText(path, csv.ToString());
                    MessageBox.Show(messageName["m5"] + path);
                }
                else
                {
                    MessageBox.Show(messageName["m6"]);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The customer with this customer number or card id; null when there is none.
        /// </summary>
        private CustomerModel FindCustomer(string text)
        {
            // The search text is trimmed, so " 12 " matches customer 12. The first customer in
            // list order wins, whether it matched by number or by card id. Customers with an empty
            // card id are only matched by number.
            return customers.FirstOrDefault(c => c.CustomerId.ToString() == text.Trim() || (!string.IsNullOrEmpty(c.CardId) && c.CardId == text.Trim()));
        }

        /// <summary>
        /// The search button fills the form the same way Return does in the search box; in
        /// supplier mode it looks the supplier up by number.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Suppliers are found only by their Id, not by card id.
                if (chooseId == 2)
                {
                    SupplierModel sm = suppliers.FirstOrDefault(s => s.Id.ToString() == tbSearch.Text.Trim());
                    if (sm == null) return;
                    tbNavn.Text = sm.Name;
                    tbAdd.Text = sm.Address;
                    tbBy.Text = sm.City;
                    tbPost.Text = sm.PostalCode;
                    tbTlf.Text = sm.PhoneNo;
                    tbCPRR_CVR.Text = sm.VatNo;
                    tbKommentar.Text = sm.Comment;
                    tbHjemmeside.Text = sm.WebSite;
                    tbEmail.Text = sm.Email;
                    tbnr.Text = sm.Id.ToString();
                    listboxItemAuto.Visibility = Visibility.Collapsed;
                    return;
                }

                // Mode 1, and also mode 0 before loading has finished, uses the customer lookup.
                CustomerModel cm = FindCustomer(tbSearch.Text);
                if (cm != null)
                {

                    tbMaxKredit.Text = cm.MaxCredit.ToString();
                    tbNavn.Text = cm.Name;
                    tbAdd.Text = cm.Address;
                    tbBy.Text = cm.City;
                    tbPost.Text = cm.PostalCode;
                    tbTlf.Text = cm.PhoneNo;
                    tbCPRR_CVR.Text = cm.PersonalId;
                    tbKommentar.Text = cm.Comment;
                    tbHjemmeside.Text = cm.WebSite;
                    tbEmail.Text = cm.Email;
                    tbnr.Text = cm.CustomerId.ToString();
                    tbPassword.Password = cm.PasswordValue;
                    tbKortId.Text = cm.CardId;
                    ComboBoxPriceLevel.SelectedIndex = TryParse.ReturnIntFromText(cm.PriceLevel.ToString() ?? "");
                    GetCustomersLines(cm.CustomerId);
                    listboxItemAuto.Visibility = Visibility.Collapsed;
                    listboxItemAuto.ItemsSource = null;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
