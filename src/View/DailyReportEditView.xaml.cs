/*
 * Lets a user look up a saved cash count for a date, compare it with the recorded sales, and edit
 * or print it. The constructor starts CreateMoneyTextBoxes, which builds one box and one moneyList
 * row per denomination and per revenue payment. SearchFunc awaits that task before it loads
 * anything. A search that finds one result loads it at once through ShowKasseAfstemningDetails;
 * otherwise a pipe-separated list is filled, and Enter or a double click loads the chosen entry.
 * Typing into a box updates its moneyList row, and Beregne then recomputes the totals and the
 * difference from moneyList, uLValutae, kasseTotale and startBelobe. BtnSave_Click writes
 * moneyList back to the loaded count, and the print buttons print the on-screen grid or call
 * PrintFunctions.Print_Z with the loaded report id.
 */
using MaterialDesignThemes.Wpf;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.SAFT;
using Ixbenix.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using TextBox = System.Windows.Controls.TextBox;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for DailyReportEditView.xaml
    /// </summary>
    public partial class DailyReportEditView : UserControl
    {
        /// <summary>
        /// Created once in the constructor and used for every insert, read and update this view
        /// makes.
        /// </summary>
        private AddData _addData;
        private GetData _getData;
        private UpdateData _updateData;
        /// <summary>
        /// Id of the loaded count's header row, taken from the report. A value of 0 means no report
        /// is loaded, and BtnSave_Click writes nothing then.
        /// </summary>
        private int pengOptalingId;
        /// <summary>
        /// Figures kept between Beregne calls. kasseTotale is the recorded day total plus the start
        /// amount, and startBelobe is the start amount negated; ShowKasseAfstemningDetails sets
        /// both. uLValutae follows the foreign-currency box.
        /// </summary>
        private decimal totale, kontante, uLValutae, kasseTotale, dife, totalMontere, kontantTotale, startBelobe;
        /// <summary>
        /// Id of the loaded report. ResetAll sets it back to 0, and it is passed to the Z print.
        /// </summary>
        private int globalKasseAfstemningId;
        /// <summary>
        /// The generated box that last got focus, which is where the on-screen keypad types. It is
        /// null after that box loses focus.
        /// </summary>
        private TextBox focusedControl;

        /// <summary>
        /// Windows spooler call that makes the named printer the system default. PrintA4 uses it so
        /// that the PrintDialog it then creates, which is never shown, prints to the configured A4
        /// printer.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);

        /// <summary>
        /// Holds one row per denomination (PaymentId 0, Id is the denomination id) and one per
        /// revenue payment (PaymentId is the payment id, Id 0, Qty 1). After creation, rows are
        /// only changed or zeroed, never removed.
        /// </summary>
        private List<MoneyModel> moneyList = new List<MoneyModel>();
        /// <summary>
        /// Task of the box-building step. SearchFunc awaits it, so a report is never loaded into
        /// boxes that do not exist yet.
        /// </summary>
        private Task moneyTextBoxesCreated;
        /// <summary>
        /// Texts for this view by key, filled once the language lookup completes. Until then it is
        /// empty.
        /// </summary>
        private Dictionary<string, string> messageName = new Dictionary<string, string>();

        public DailyReportEditView()
        {
            InitializeComponent();
            _addData = new AddData();
            _getData = new GetData();
            _updateData = new UpdateData();
            // The language lookup is started on a worker thread but runs on the UI thread through
            // Dispatcher.Invoke. The dictionary is replaced when its await completes, and the
            // constructor does not wait for it.
            Thread languageThread = new Thread(() =>
            {
                Dispatcher.Invoke(new Action(async () => messageName = await Helper.Language.GetUserLanguage(this, "KasseAfstemning", "")));
            });
            languageThread.Start();

            textBoxDateFrom.Text = DateTime.Today.ToString() ?? "";
            // Started before the SearchFunc call below, which awaits this task, so the first
            // search fills boxes that are already in the grids.
            moneyTextBoxesCreated = CreateMoneyTextBoxes();
            btnPrintOne.Click += ButtonPrint_Click;
            // The foreign-currency, currency-type and comment boxes share the handler of the
            // generated boxes. Only the foreign amount changes a figure, but each of them makes
            // Beregne run again.
            textBoxUdenLandskValutae.TextChanged += Texte_TextChanged;
            textBoxValutaTypee.TextChanged += Texte_TextChanged;
            textBoxKommontare.TextChanged += Texte_TextChanged;
            textBoxDifIAlte.TextChanged += TextBoxDifIAlt_Changed;

            // Only the foreign amount gets the digit filter here; the generated boxes get theirs
            // when they are built.
            textBoxUdenLandskValutae.PreviewTextInput += TextBox_Textinput;

            // The credit-payment section is shown only when the function list has an entry named
            // CreditSale.
            if (GlobalInfo.FunctionsList.Where(x => x.Name == "CreditSale").Count() > 0)
            {
                gridCreditPayment.Visibility = Visibility.Visible;
            }

            // The date box ends up in short date form, which the previous and next buttons parse
            // back.
            textBoxDateFrom.Text = DateTime.Today.ToShortDateString();
            textBoxDateFrom.Focus();
            // SearchFunc is async void, so the constructor returns before the boxes are built and
            // the first search is done.
            SearchFunc();

            // If the company info cannot be read, the header stays blank and the view still opens.
            try
            {
                tbCompanyName.Text = GlobalInfo.CompanyInfo.Navn;
                tbCompanyCvr.Text = GlobalInfo.CompanyInfo.CVR;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Colours the difference by its sign: purple above zero, red below zero and black at
        /// exactly zero.
        /// </summary>
        private void TextBoxDifIAlt_Changed(object sender, TextChangedEventArgs e)
        {
            if (TryParse.Return2DecimalFromText(textBoxDifIAlte.Text) > 0)
            {
                Color foregroundColor = (Color)ColorConverter.ConvertFromString("#673AB7");
                textBoxDifIAlte.Foreground = new SolidColorBrush(foregroundColor);
            }
            else if (TryParse.Return2DecimalFromText(textBoxDifIAlte.Text) < 0)
            {
                textBoxDifIAlte.Foreground = new SolidColorBrush(Colors.Red);
            }
            else
            {
                textBoxDifIAlte.Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        /// <summary>
        /// The selection is queued at Input priority instead of being made at once. It therefore
        /// runs after the focus change in progress has been handled, and the whole entry is then
        /// marked for overtyping.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => textBox.SelectAll()));
        }

        #region Resets
        /// <summary>
        /// isFocusable shows or hides the input area and the save and print buttons, and isReset
        /// also clears the boxes. The focus handler is removed before it is added, so repeated
        /// calls leave one subscription per box instead of stacking them.
        /// </summary>
        private void ResetMoneyTextBoxes(bool isFocusable, bool isReset = false)
        {
            gridInputs.Visibility = isFocusable ? Visibility.Visible : Visibility.Collapsed;
            BtnsSaveAndPrint.Visibility = isFocusable ? Visibility.Visible : Visibility.Collapsed;

            foreach (var obj in gridCoins.Children)
            {
                if (obj is TextBox)
                {
                    ((TextBox)obj).GotFocus -= TextBox_GotFocus;
                    ((TextBox)obj).GotFocus += TextBox_GotFocus;
                    if (isReset)
                    {
                        ((TextBox)obj).Text = "";
                    }
                    // Coin boxes lose any suffix text on every call, whether or not this is a
                    // reset.
                    TextFieldAssist.SetSuffixText((TextBox)obj, "");
                }
            }

            foreach (var obj in gridBankNotes.Children)
            {
                if (obj is TextBox)
                {
                    ((TextBox)obj).GotFocus -= TextBox_GotFocus;
                    ((TextBox)obj).GotFocus += TextBox_GotFocus;
                    if (isReset)
                    {
                        ((TextBox)obj).Text = "";
                    }
                }

                if (obj is TextBlock && isReset)
                {
                    TextFieldAssist.SetSuffixText((TextBox)obj, "");
                }
            }

            foreach (var obj in gridDigital.Children)
            {
                if (obj is TextBox)
                {
                    ((TextBox)obj).GotFocus -= TextBox_GotFocus;
                    ((TextBox)obj).GotFocus += TextBox_GotFocus;
                    if (isReset)
                    {
                        ((TextBox)obj).Text = "";
                    }
                }

                if (obj is TextBlock && isReset)
                {
                    TextFieldAssist.SetSuffixText((TextBox)obj, "");
                }
            }

            // The read-only boxes that show recorded payment amounts get no focus handler, and
            // they are cleared only on reset.
            foreach (var obj in gridDigitalReadedFromDB.Children)
            {
                if (obj is TextBox && isReset)
                {
                    ((TextBox)obj).Text = "";
                }
            }
            foreach (var obj in gridDigitalReadedFromDBNotRevenue.Children)
            {
                if (obj is TextBox && isReset)
                {
                    ((TextBox)obj).Text = "";
                }
            }
        }
        #endregion
        /// <summary>
        /// Setting Handled rejects the typed text, so the box takes only digits and the current
        /// culture's percent decimal separator.
        /// </summary>
        private void TextBox_Textinput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericCharsAndSymbol(e.Text);
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Same filter with the negative sign allowed as well, used for the digital payment boxes.
        /// </summary>
        private void TextBox_TextinputNegative(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericCharsAndSymbolAndNegative(e.Text);
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// The separator is accepted only as the whole input; otherwise every character must be a
        /// digit. Example: "7" passes, "7a" fails, and an empty string passes because the loop
        /// never runs.
        /// </summary>
        private static bool AreAllValidNumericCharsAndSymbol(string str)
        {
            bool ret = true;
            if (str == NumberFormatInfo.CurrentInfo.PercentDecimalSeparator) return ret;
            for (int i = 0; i < str.Length; i++)
                ret &= Char.IsDigit(str[i]);

            return ret;
        }

        /// <summary>
        /// Example: "-" and "5" each pass when typed one at a time, but "-5" in one piece fails
        /// because the minus sign is not a digit.
        /// </summary>
        private static bool AreAllValidNumericCharsAndSymbolAndNegative(string str)
        {
            bool ret = true;
            if (str == NumberFormatInfo.CurrentInfo.PercentDecimalSeparator || str == NumberFormatInfo.CurrentInfo.NegativeSign) return ret;
            for (int i = 0; i < str.Length; i++)
                ret &= Char.IsDigit(str[i]);

            return ret;
        }

        /// <summary>
        /// Routes by the sender's name. A digital box sets its payment row's Amount, the foreign
        /// box sets uLValutae, a denomination box sets Qty and Amount, and any other sender only
        /// triggers a recompute. Any exception is swallowed and the box keeps its text.
        /// </summary>
        private void Texte_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var tb = sender as TextBox;
                if (tb.Name.StartsWith("TextBoxDigital_"))
                {
                    // The payment id is cut from the box name, so TextBoxDigital_3 matches the row
                    // with PaymentId 3. The amount is taken as typed, with no quantity.
                    moneyList.Where(x => x.PaymentId == TryParse.ReturnIntFromText(tb.Name.Replace("TextBoxDigital_", ""))).Update(x => x.Amount = TryParse.ReturnDecimalFromText(tb.Text));
                }
                else if (tb.Name.StartsWith("textBoxUdenLandskValutae"))
                {
                    uLValutae = TryParse.Return2DecimalFromText(textBoxUdenLandskValutae.Text);
                }
                else if (tb.Name.StartsWith("TextBox_"))
                {
                    // Amount is the count times the face value: text 3 in a box whose row has
                    // Value 20 gives Amount 60 and Qty 3. The name match works because the box
                    // name and the row name were both built from the denomination name with spaces
                    // and periods removed.
                    moneyList.Where(x => x.Name == tb.Name.Replace("TextBox_", "")).Update(x => x.Amount = TryParse.ReturnIntFromText(tb.Text) * x.Value);
                    moneyList.Where(x => x.Name == tb.Name.Replace("TextBox_", "")).Update(x => x.Qty = TryParse.ReturnIntFromText(tb.Text));
                }
                Beregne();
            }
            catch { }
        }

        /// <summary>
        /// Loads a stored count into a denomination row and its box. Writing the box text raises
        /// Texte_TextChanged, which sets the same values again and reruns Beregne.
        /// </summary>
        private void UpdateMoneyList(string name, int qty)
        {
            moneyList.Where(x => x.Name == name).Update(x => x.Amount = qty * x.Value);
            moneyList.Where(x => x.Name == name).Update(x => x.Qty = qty);

            // A null name comes from a stored row whose denomination is not in moneyList. No row
            // matches it, and no box is written.
            if (name == null || name.ToLower().StartsWith("textbox"))
                return;

            var local = moneyList.Where(x => x.Name == name).FirstOrDefault().Amount.ToString("0.00");
            // FindName can find the box because CreateMoneyTextBoxes registered it under this
            // name.
            var textBox = (TextBox)FindName("TextBox_" + name);
            if (textBox != null)
            {
                textBox.Text = qty.ToString();
            }
        }

        /// <summary>
        /// Loads a stored payment amount into its row and its box. A zero or negative amount leaves
        /// the box empty.
        /// </summary>
        private void UpdateDigitalMoneyList(int paymentId, decimal amount)
        {
            moneyList.Where(x => x.PaymentId == paymentId).Update(x => x.Amount = amount);
            var textBox = (TextBox)FindName("TextBoxDigital_" + paymentId.ToString());
            if (textBox != null)
            {
                textBox.Text = amount > 0 ? TryParse.NumberFormat(amount) : "";
            }
        }

        /// <summary>
        /// Fills the read-only box that shows the amount the system recorded for a payment. Revenue
        /// and non-revenue boxes share this name prefix, and each payment falls in only one of the
        /// two grids.
        /// </summary>
        private void UpdateDigitalReadedValueFromDBTextboxes(int paymentId, decimal amount)
        {
            var textBox = (TextBox)FindName("TextBoxDigitalReadedFromSystem_" + paymentId.ToString());
            if (textBox != null)
            {
                textBox.Text = amount > 0 ? TryParse.NumberFormat(amount) : "";
            }
        }

        /// <summary>
        /// Builds one input box per denomination and per revenue payment, plus a read-only box per
        /// active payment. Each item takes a star column followed by a narrow spacer column, so the
        /// item columns are 0, 2, 4 and so on. Box names are registered so that FindName can reach
        /// them later. SearchFunc waits for this method, so a report loads into the boxes.
        /// </summary>
        private async Task CreateMoneyTextBoxes()
        {
            // Each denomination becomes a coin box or a bank-note box, depending on IsCoin.
            var denominations = await _getData.MoneyByCountryIdAsync();
            moneyList.Clear();

            // These counts per kind decide how many columns each grid needs.
            var moneyCoinCount = denominations.Where(x => x.IsCoin == true).Count();
            var moneyBankNoteCount = denominations.Where(x => x.IsCoin == false).Count();
            var paymentInCount = GlobalInfo.ActivePayments.Where(x => x.IsRevenue).Count();
            var paymentInNotRevenueCount = GlobalInfo.ActivePayments.Where(x => !x.IsRevenue).Count();
            // Both payment grids get the column count of the larger payment group, so the revenue
            // and non-revenue boxes line up.
            paymentInCount = paymentInCount > paymentInNotRevenueCount ? paymentInCount : paymentInNotRevenueCount;
            var countMax = moneyCoinCount > moneyBankNoteCount ? moneyCoinCount : moneyBankNoteCount;
            // The coin, bank-note and digital grids all get the largest item count so their
            // columns line up. Example: 6 coins, 4 notes, 3 revenue and 2 non-revenue payments
            // give paymentInCount 3 and countMax 6. Those three grids then get 12 columns each,
            // and each payment grid gets 6.
            countMax = countMax > paymentInCount ? countMax : paymentInCount;

            // The revenue and non-revenue grids get one star column and one spacer per payment.
            for (int index = 0; index < paymentInCount; index++)
            {
                gridDigitalReadedFromDB.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                gridDigitalReadedFromDB.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5) });
                gridDigitalReadedFromDBNotRevenue.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                gridDigitalReadedFromDBNotRevenue.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5) });
            }

            for (int index = 0; index < countMax; index++)
            {
                gridCoins.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                gridCoins.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4) });
                gridBankNotes.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                gridBankNotes.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4) });
                gridDigital.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                gridDigital.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4) });
            }

            // Separate column cursors for the coin grid and the bank-note grid.
            int coinCount = 0;
            int bankNoteCount = 0;

            foreach (var money in denominations)
            {
                // Id keeps the denomination id that stored rows refer to as MoneyId. The name
                // loses its spaces and periods so it can be part of a box name.
                moneyList.Add(new MoneyModel() { Id = money.Id, Name = money.Name.Replace(" ", "").Replace(".", ""), Value = money.Value, IsCoin = money.IsCoin, PaymentId = 0 });

                TextBox tbRegister = new TextBox();
                tbRegister.Style = (Style)FindResource("TextBoxInput150");
                HintAssist.SetHint(tbRegister, money.Name);
                tbRegister.Name = "TextBox_" + money.Name.Replace(" ", "").Replace(".", "");
                // RegisterName rejects a name already registered in this scope, so two
                // denominations whose names differ only by spaces or periods cannot both be added.
                RegisterName("TextBox_" + money.Name.Replace(" ", "").Replace(".", ""), tbRegister);
                tbRegister.TextChanged += Texte_TextChanged;
                tbRegister.PreviewTextInput += TextBox_Textinput;
                tbRegister.GotFocus += Tb_GotFocus;
                tbRegister.LostFocus += Tb_LostFocus;
                if (money.IsCoin == true)
                {
                    // Item columns step by 2 to skip each spacer, so the third coin lands in
                    // column 4.
                    Grid.SetColumn(tbRegister, coinCount);
                    gridCoins.Children.Add(tbRegister);
                    coinCount = coinCount + 2;
                }
                else
                {
                    Grid.SetColumn(tbRegister, bankNoteCount);
                    gridBankNotes.Children.Add(tbRegister);
                    bankNoteCount = bankNoteCount + 2;
                }
            }

            // countMax is reused here as the column cursor for the digital grid.
            countMax = 0;
            foreach (var paymentIn in GlobalInfo.ActivePayments.Where(x => x.IsRevenue))
            {
                // Digital rows hold an amount rather than a count, so Qty is 1, Value is not set
                // and Id stays 0.
                moneyList.Add(new MoneyModel() { Qty = 1, Name = paymentIn.Name.Replace(" ", "").Replace(".", ""), PaymentId = paymentIn.Id });

                TextBox tbRegister = new TextBox();
                tbRegister.Style = (Style)FindResource("TextBoxInput150");
                HintAssist.SetHint(tbRegister, paymentIn.Name);
                tbRegister.Name = "TextBoxDigital_" + paymentIn.Id.ToString();
                RegisterName("TextBoxDigital_" + paymentIn.Id.ToString(), tbRegister);
                tbRegister.TextChanged += Texte_TextChanged;
                // A payment's count may be negative when its refunds exceed its sales.
                tbRegister.PreviewTextInput += TextBox_TextinputNegative;
                tbRegister.GotFocus += Tb_GotFocus;
                tbRegister.LostFocus += Tb_LostFocus;
                Grid.SetColumn(tbRegister, countMax);
                gridDigital.Children.Add(tbRegister);
                countMax = countMax + 2;
            }

            // The non-revenue read-only boxes start at column 0.
            paymentInCount = 0;
            foreach (var paymentIn in GlobalInfo.ActivePayments.Where(x => !x.IsRevenue))
            {
                TextBox tbRegister = new TextBox();
                // These boxes take no input handlers; only UpdateDigitalReadedValueFromDBTextboxes
                // writes them.
                tbRegister.Style = (Style)FindResource("TextBoxInputReadOnly");
                HintAssist.SetHint(tbRegister, paymentIn.Name);
                tbRegister.Name = "TextBoxDigitalReadedFromSystem_" + paymentIn.Id.ToString();
                RegisterName("TextBoxDigitalReadedFromSystem_" + paymentIn.Id.ToString(), tbRegister);
                Grid.SetColumn(tbRegister, paymentInCount);
                gridDigitalReadedFromDBNotRevenue.Children.Add(tbRegister);
                paymentInCount = paymentInCount + 2;
            }

            // The revenue read-only boxes also start at column 0, in their own grid.
            paymentInCount = 0;
            foreach (var paymentIn in GlobalInfo.ActivePayments.Where(x => x.IsRevenue))
            {
                TextBox tbRegister = new TextBox();
                tbRegister.Style = (Style)FindResource("TextBoxInputReadOnly");
                HintAssist.SetHint(tbRegister, paymentIn.Name);
                tbRegister.Name = "TextBoxDigitalReadedFromSystem_" + paymentIn.Id.ToString();
                RegisterName("TextBoxDigitalReadedFromSystem_" + paymentIn.Id.ToString(), tbRegister);
                Grid.SetColumn(tbRegister, paymentInCount);
                gridDigitalReadedFromDB.Children.Add(tbRegister);
                paymentInCount = paymentInCount + 2;
            }
        }

        /// <summary>
        /// Recomputes every total from moneyList. Example: cash rows of 1,000, digital rows of 500,
        /// foreign 50, a start amount of 200, recorded sales of 1,300 and no credit payments give
        /// totale 1,550, kasseTotale 1,500 and dife 50. The total box shows 1,550 − 200 = 1,350.
        /// </summary>
        private void Beregne()
        {
            // The foreign amount counts as cash and is added to both the grand total and the cash
            // total.
            totale = moneyList.Sum(x => x.Amount) + uLValutae;
            kontante = moneyList.Where(x => x.PaymentId == 0).Sum(x => x.Amount) + uLValutae;
            // Only denomination rows marked as coins are counted here. The bank-note and digital
            // totals below split the remaining rows the same way.
            totalMontere = moneyList.Where(x => x.IsCoin == true && x.PaymentId == 0).Sum(x => x.Amount);
            // kasseTotale already contains the start amount, as set in ShowKasseAfstemningDetails.
            // The credit-payment total is read back from its formatted text, so that box must be
            // filled before this runs.
            dife = totale - kasseTotale - TryParse.Return2DecimalFromText(TextBlockBetalKreditTotal.Text);
            kontantTotale = startBelobe + kontante;

            // startBelobe is the start amount negated, so adding it leaves the start amount out of
            // the shown total.
            textBoxTotale.Text = TryParse.NumberFormat(totale + startBelobe);
            textBoxDifIAlte.Text = TryParse.NumberFormat(dife);
            textBoxTotalConis.Text = TryParse.NumberFormat(totalMontere);
            textBoxTotalBankNote.Text = TryParse.NumberFormat(moneyList.Where(x => x.IsCoin == false && x.PaymentId == 0).Sum(x => x.Amount));
            textBoxTotalDigitalPayment.Text = TryParse.NumberFormat(moneyList.Where(x => x.PaymentId > 0).Sum(x => x.Amount));
        }

        /// <summary>
        /// Callers do not wait for this async void method. It clears the view, then loads the
        /// report, the sales for its open-to-close window and the recorded payment amounts. It then
        /// either fills the boxes from the stored itemised count or shows only the stored counted
        /// total.
        /// </summary>
        private async void ShowKasseAfstemningDetails(int kasseAfstemningId, int computerId)
        {
            // ResetAll also sets pengOptalingId to 0, so saving stays off until a report is found.
            // A null report leaves the view cleared and disabled.
            ResetAll();
            globalKasseAfstemningId = kasseAfstemningId;
            decimal kontantOptalt = new decimal();
            decimal kontantDB = new decimal();
            string optaltAfNavn = "";
            string OpenAfNavn = "";
            int ComputerId = 0;

            try
            {
                var report = await _getData.DailyReportAsync(kasseAfstemningId);
                if (report != null)
                {
                    // The edit area and the save and print buttons are enabled only once a report
                    // has been found.
                    grid2e.IsEnabled = true;
                    BtnsSaveAndPrint.IsEnabled = true;
                    pengOptalingId = report.PengOptalingId;
                    TextBlockStartBelobe.Text = TryParse.NumberFormat(report.StartAmount);
                    // The counted total starts at minus the start amount, so the stored start
                    // amount is not counted as takings.
                    kontantOptalt -= report.StartAmount;
                    OpenAfNavn = report.OpenName;
                    optaltAfNavn = report.CloseName;
                    ComputerId = report.ComputerId;

                    // Sales are read for the computerId argument, not for report.ComputerId.
                    var sale = await _getData.MoneyInBoxAsync(report.OpenDate, report.CloseDate, computerId);
                    if (sale != null)
                    {
                        TextBlockKAsseKontante.Text = TryParse.NumberFormat(sale.Kontant);
                        TextBlockDankortKreditBetalt.Text = TryParse.NumberFormat(sale.kreditbetalingdankort);
                        TextBlockKontanttKreditBetalt.Text = TryParse.NumberFormat(sale.kreditbetalingkontant);
                        TextBlockKAsseTotale.Text = TryParse.NumberFormat(sale.TotalDagensSalg);
                        textBoxCredit.Text = TryParse.NumberFormat(sale.Kredit);
                        TextBlockBetalKreditTotal.Text = TryParse.NumberFormat(sale.TotalKreditBetaling);
                        TextBlockDangsOmsatningValue.Text = TryParse.NumberFormat(sale.TotalDagensSalg);
                    }
                    TextBlockDatoTile.Text = report.CloseDate.ToString().Substring(0, 16);
                    TextBlockDatoFrae.Text = report.OpenDate.ToString().Substring(0, 16);
                    textBoxKommontare.Text = report.Comment;

                    // A stored counted cash of zero means the count was kept row by row, so the
                    // rows are loaded into the boxes. Otherwise only the stored total is shown and
                    // the input area stays hidden.
                    if (report.CountedCash == 0)
                    {
                        foreach (var item in await _getData.PengOptalingMoneyAsync(report.PengOptalingId))
                        {
                            if (item.PaymentId == 0)
                            {
                                var name = moneyList.Where(x => x.Id == item.MoneyId)?.FirstOrDefault()?.Name;
                                // Each box write runs Beregne with the kasseTotale of the previous
                                // report. The Beregne call at the end of the method corrects the
                                // figures.
                                UpdateMoneyList(name, item.Qty);
                            }
                            else if (item.PaymentId > 0)
                            {
                                UpdateDigitalMoneyList(item.PaymentId, item.Amount);
                            }
                        }

                        if (report.UdenlandskeValutaValue > 0)
                        {
                            // Writing the box raises Texte_TextChanged, which sets uLValutae.
                            textBoxUdenLandskValutae.Text = report.UdenlandskeValutaValue.ToString();
                            kontantOptalt += report.UdenlandskeValutaValue;
                        }

                        // Only denomination rows count as cash here; the digital rows filled above
                        // are left out.
                        kontantOptalt += moneyList.Where(x => x.PaymentId == 0).Sum(x => x.Amount);

                        // Shows the input area without clearing the values just loaded.
                        ResetMoneyTextBoxes(true, false);
                    }
                    else
                    {
                        ResetMoneyTextBoxes(false, false);
                        kontantOptalt = report.CountedCash;
                    }

                    // Example: a start amount of 200, cash rows of 1,000, foreign 50 and
                    // CountedDankort 500 give kontantOptalt −200 + 50 + 1,000 = 850 and a total of
                    // 1,350.
                    kontantDB = report.CountedDankort;
                    decimal total = new decimal();
                    if (GlobalInfo.CompanyInfo.KasseAfstemningMedKredit)
                    {
                        total = TryParse.Return2DecimalFromDecimal(kontantDB + kontantOptalt);
                    }
                    else
                    {
                        total = TryParse.Return2DecimalFromDecimal(kontantDB + kontantOptalt);
                    }

                    // Stored negated so that Beregne can add it to take the start amount out.
                    startBelobe = decimal.MinusOne * report.StartAmount;
                    textBoxTotale.Text = TryParse.NumberFormat(total);
                    TextBlockOptaltAfNavne.Text = optaltAfNavn;
                    TextBlockOpentAfNavne.Text = OpenAfNavn;
                    textBoxTotalConis.Text = TryParse.NumberFormat(moneyList.Where(x => x.IsCoin == true && x.PaymentId == 0).Sum(x => x.Amount));
                    textBoxTotalBankNote.Text = TryParse.NumberFormat(moneyList.Where(x => x.IsCoin == false && x.PaymentId == 0).Sum(x => x.Amount));
                    TextBlockComputerIdNavne.Text = ComputerId.ToString() ?? "";
                    textBoxValutaTypee.Text = report.UdenlandskeValutaType;
                    // Read back from the formatted text blocks. When no sales were found, those
                    // blocks are still empty from ResetAll.
                    kasseTotale = TryParse.Return2DecimalFromText(TextBlockKAsseTotale.Text) + TryParse.Return2DecimalFromText(TextBlockStartBelobe.Text);
                    // This difference uses the stored counted total. For an itemised count Beregne
                    // runs again at the end of the method and recomputes it from moneyList.
                    textBoxDifIAlte.Text = TryParse.NumberFormat(total - (sale?.TotalDagensSalg ?? 0) - (sale?.TotalKreditBetaling ?? 0));

                    // Every active payment's read-only box is filled, and non-revenue amounts are
                    // also summed.
                    var payments = await _getData.KasseAfstemningPaymentAsync(kasseAfstemningId, computerId);
                    decimal notRevenue = 0;
                    foreach (var payment in GlobalInfo.ActivePayments)
                    {
                        // A payment with no amount in the report counts as 0 and its box is left
                        // empty.
                        decimal amount = payments.FirstOrDefault(x => x.Id == payment.Id)?.Amount ?? 0;
                        UpdateDigitalReadedValueFromDBTextboxes(payment.Id, amount);
                        if (!payment.IsRevenue)
                        {
                            notRevenue += payments.FirstOrDefault(x => x.Id == payment.Id)?.Amount ?? 0;
                        }
                    }
                    TextBlockNotRevenueTotale.Text = TryParse.NumberFormat(notRevenue);
                }
                // A count kept as one total has no rows to recompute it from.
                if (gridInputs.Visibility == Visibility.Visible)
                    Beregne();

            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        /// <summary>
        /// Writes the recount back only when a report is loaded (pengOptalingId &gt; 0). The header
        /// gets the sum of all rows, including digital ones, with the foreign amount rounded to
        /// whole units, as the count stores it. The existing detail rows are then updated in
        /// place, and the counted rows not stored yet are inserted.
        /// </summary>
        private async void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (pengOptalingId > 0)
                {
                    // The foreign amount goes into the header as a separate value and is not part
                    // of the row sum; 12.5 is stored as 13.
                    await _updateData.PengOptalingAsync(pengOptalingId, moneyList.Sum(x => x.Amount), textBoxValutaTypee.Text, (int)Math.Round(TryParse.ReturnDecimalFromText(textBoxUdenLandskValutae.Text), MidpointRounding.AwayFromZero), moneyList.Where(x => x.PaymentId > 0).Sum(x => x.Amount), textBoxKommontare.Text);
                    // The stored rows are read again so each counted row can be matched to one:
                    // denomination rows by MoneyId and payment rows by PaymentId.
                    var pengOptalingMoneys = await _getData.PengOptalingMoneyAsync(pengOptalingId);
                    foreach (var item in pengOptalingMoneys.Where(x => x.PaymentId == 0 && x.MoneyId > 0))
                    {
                        var money = moneyList.Where(x => x.Id == item.MoneyId).FirstOrDefault();
                        if (money != null)
                        {
                            await _updateData.PengOptalingMoneyAsync(item.Id, money.Qty, money.Amount);
                        }
                    }

                    // Payment rows are written with quantity 1, the same way the digital rows are
                    // kept in moneyList.
                    foreach (var item in pengOptalingMoneys.Where(x => x.PaymentId > 0))
                    {
                        var money = moneyList.Where(x => x.PaymentId == item.PaymentId).FirstOrDefault();
                        if (money != null)
                        {
                            await _updateData.PengOptalingMoneyAsync(item.Id, 1, money.Amount);
                        }
                    }

                    // A row is inserted only when its amount is not zero and no stored row matches
                    // it, so a zeroed denomination that was never stored adds nothing.
                    foreach (var money in moneyList.Where(x => x.Amount != 0 && !pengOptalingMoneys.Any(p => x.PaymentId > 0 ? p.PaymentId == x.PaymentId : p.PaymentId == 0 && p.MoneyId == x.Id)))
                    {
                        await _addData.PengOptalingMoneyAsync(new PengOptalingMoneyModel { PengOptalingId = pengOptalingId, MoneyId = money.Id, Qty = money.Qty, Amount = money.Amount, PaymentId = money.PaymentId });
                    }
                    // The view is cleared after saving, so the report must be searched for again
                    // to see it.
                    ResetAll();
                    textBoxDateFrom.Focus();
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        private void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            PrintA4();
        }

        private void PrintA4()
        {
            PrinterSettings settings = new PrinterSettings();

            // If the system default printer is not the configured A4 printer, the A4 printer
            // becomes the default and stays so afterwards.
            if (settings.PrinterName != GlobalInfo.CompanyInfo.PrinterNameA4)
            {
                SetDefaultPrinter(GlobalInfo.CompanyInfo.PrinterNameA4);
            }

            PrintDialog printDialog = new PrintDialog();

            var docName = "kasseafstemning";
            try
            {
                // The document name is the count id followed by the first ten characters of the
                // date text. Text shorter than ten characters throws, and the fixed name is used
                // instead.
                docName = pengOptalingId.ToString() + " " + textBoxDateFrom.Text.Substring(0, 10);
            }
            catch (Exception)
            {
                docName = "kasseafstemning";
            }

            // The grid is narrowed to 750 units with a 20-unit left margin for the page. Its width
            // and margin are then put back, and its alignment is set back to Stretch.
            var gridWidth = printGrid.Width;
            var margin = printGrid.Margin;
            printGrid.Width = 750;
            printGrid.Margin = new Thickness(20, 0, 0, 0);
            printGrid.HorizontalAlignment = HorizontalAlignment.Left;
            printDialog.PrintVisual(printGrid, docName);
            printGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            printGrid.Width = gridWidth;
            printGrid.Margin = margin;
        }

        /// <summary>
        /// Releases the runtime wrapper of a COM object and shows message m19 if that fails. A
        /// garbage collection is forced either way.
        /// </summary>
        private void ReleaseObject(object obj)
        {
            try
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception)
            {
                obj = null;
                new MessageBoxCustom(messageName["m19"] ?? "", MessageType.Info, MessageButtons.Ok).ShowDialog();
            }
            finally
            {
                GC.Collect();
            }
        }

        private void ButtonSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchFunc();
        }

        /// <summary>
        /// async void. The date text is saved and written back around ResetAll, so the search uses
        /// the date the user entered.
        /// </summary>
        private async void SearchFunc()
        {
            try
            {
                // The boxes and money rows are made before a report is loaded into them.
                await moneyTextBoxesCreated;
                var dato = textBoxDateFrom.Text;
                ResetAll();
                textBoxDateFrom.Text = dato;
                this.DataContext = null;
                var date = TryParse.ReturnDateTimeFromText(textBoxDateFrom.Text);
                var results = await _getData.KasseAfstemningSearchAsync(date);
                List<string> list = new List<string>();
                if (results.Count() > 0)
                {
                    foreach (var result in results)
                    {
                        // Only results whose table row has a report id greater than 0 are loaded
                        // or listed.
                        var kasseAfstemningResult = await _getData.KasseAfstemningTableByIdAsync(result.KasseAfstemningId);
                        if (kasseAfstemningResult.KasserapportId > 0)
                        {
                            try
                            {
                                // This test counts all search results, not only those with a
                                // report id. With exactly one result the report loads at once and
                                // no list is shown.
                                if (results.Count() == 1)
                                {
                                    ShowKasseAfstemningDetails(kasseAfstemningResult.KasserapportId, kasseAfstemningResult.Kasenr);
                                    return;
                                }
                                else
                                {
                                    var report = await _getData.DailyReportAsync(kasseAfstemningResult.KasserapportId);
                                    // Entry layout: name | date and time | count id | report id |
                                    // Kasenr. The list handlers split on the bar and read fields 3
                                    // and 4, so this order must stay.
                                    list.Add(result.Name + " | " + result.Date.ToString().Substring(0, 16) + " | " + report.PengOptalingId.ToString() + " | " + kasseAfstemningResult.KasserapportId.ToString() + " | " + kasseAfstemningResult.Kasenr.ToString());
                                }
                            }
                            catch (Exception ex)
                            {

                                // A failed lookup for one result is reported, and the loop goes on
                                // to the next result.
                                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                            }
                        }
                    }

                    listboxList.Visibility = Visibility.Visible;
                    listboxList.ItemsSource = list;
                }
                else
                {
                    ResetAll();
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        private void TextBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Typing "d" and pressing Enter fills in today's date.
            if (textBoxDateFrom.Text == "d")
            {
                if (e.Key == Key.Return)
                {
                    textBoxDateFrom.Text = DateTime.Today.ToShortDateString();
                }
            }
        }

        /// <summary>
        /// Zeroes every moneyList row without removing it, so the generated boxes and names stay
        /// registered.
        /// </summary>
        private void ResetAll()
        {
            moneyList.Update(x => x.Qty = 0);
            moneyList.Update(x => x.Amount = 0);
            listboxList.Visibility = Visibility.Hidden;
            listboxList.ItemsSource = null;
            globalKasseAfstemningId = 0;
            grid2e.IsEnabled = false;
            BtnsSaveAndPrint.IsEnabled = false;
            pengOptalingId = 0;
            TextBlockBetalKreditTotal.Text = "";
            textBoxCredit.Text = "";
            TextBlockDatoFrae.Text = "";
            TextBlockDatoTile.Text = "";
            TextBlockKAsseKontante.Text = "";
            TextBlockDankortKreditBetalt.Text = "";
            TextBlockKontanttKreditBetalt.Text = "";
            TextBlockKAsseTotale.Text = "";
            textBoxTotale.Text = "";
            // Hides the input area and clears every generated box. Each cleared box raises
            // Texte_TextChanged, which reruns Beregne on the zeroed rows.
            ResetMoneyTextBoxes(false, isReset: true);
            textBoxTotalConis.Text = "";
            textBoxTotalBankNote.Text = "";
            textBoxTotalDigitalPayment.Text = "";
            textBoxValutaTypee.Text = "";
            textBoxUdenLandskValutae.Text = "";
            textBoxKommontare.Text = "";
            TextBlockOptaltAfNavne.Text = "";
            TextBlockOpentAfNavne.Text = "";
            TextBlockComputerIdNavne.Text = "";
            TextBlockDangsOmsatningValue.Text = "";
            textBoxDifIAlte.Text = "";
            TextBlockStartBelobe.Text = "";
            textBoxTotale.Text = "";
            TextBlockNotRevenueTotale.Text = "";
        }

        /// <summary>
        /// Ctrl+L opens a LanguageView for this view's KasseAfstemning texts.
        /// </summary>
        private void MainGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.L)
                {
                    LanguageView lw = new LanguageView("KasseAfstemning", "DailyReportEditView");
                    lw.Show();
                }
            }
        }

        /// <summary>
        /// Enter loads the selected entry, and Escape closes the list and returns focus to the date
        /// box. With no selection the text is empty, so indexing field 3 throws and the swallowed
        /// exception leaves everything as it was.
        /// </summary>
        private void ListboxList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var text = listboxList.SelectedItem?.ToString() ?? "";
                if (e.Key == Key.Return)
                {
                    char param = '|';
                    string[] namesList = text.Split(param);
                    // Field 3 is the report id and field 4 is the Kasenr, passed on as the
                    // computer id, as SearchFunc builds the entry.
                    ShowKasseAfstemningDetails(TryParse.ReturnIntFromText(namesList[3]), TryParse.ReturnIntFromText(namesList[4]));
                    listboxList.Visibility = Visibility.Hidden;
                    listboxList.ItemsSource = null;
                }
                else if (e.Key == Key.Escape)
                {
                    listboxList.Visibility = Visibility.Hidden;
                    listboxList.ItemsSource = null;
                    textBoxDateFrom.Focus();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same parsing as the Enter key, and a failure is ignored.
        /// </summary>
        private void ListboxList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var text = listboxList.SelectedItem?.ToString() ?? "";
                char param = '|';
                string[] namesList = text.Split(param);
                ShowKasseAfstemningDetails(TryParse.ReturnIntFromText(namesList[3]), TryParse.ReturnIntFromText(namesList[4]));
                listboxList.Visibility = Visibility.Hidden;
                listboxList.ItemsSource = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only Visible and Hidden are switched here, so a collapsed keypad stays collapsed.
        /// BtnShowKeyboard_Click is the toggle that opens it from Collapsed.
        /// </summary>
        private void BtKeyBoard_Clicke(object sender, RoutedEventArgs e)
        {
            if (gridNumberse.Visibility == Visibility.Visible)
            {
                gridNumberse.Visibility = Visibility.Collapsed;
            }
            else if (gridNumberse.Visibility == Visibility.Hidden)
            {
                gridNumberse.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Records the box the keypad writes to.
        /// </summary>
        private void Tb_GotFocus(object sender, RoutedEventArgs e)
        {
            focusedControl = sender as TextBox;
        }

        private void Tb_LostFocus(object sender, RoutedEventArgs e)
        {
            focusedControl = null;
        }

        /// <summary>
        /// Keypad buttons with and without the e suffix append the same characters, and the c
        /// buttons clear the box. Appending an int uses string concatenation, so "12" plus 3 gives
        /// "123". Text set here skips the PreviewTextInput filter but still raises TextChanged, so
        /// moneyList and the totals stay up to date.
        /// </summary>
        private void BtNumber_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var bt = sender as Button;
                var btName = bt.Name;
                switch (btName)
                {
                    case "btnNumber1":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 1;
                        }
                        break;
                    case "btnNumber2":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 2;
                        }
                        break;
                    case "btnNumber3":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 3;
                        }
                        break;
                    case "btnNumber4":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 4;
                        }
                        break;
                    case "btnNumber5":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 5;
                        }
                        break;
                    case "btnNumber6":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 6;
                        }
                        break;
                    case "btnNumber7":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 7;
                        }
                        break;
                    case "btnNumber8":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 8;
                        }
                        break;
                    case "btnNumber9":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 9;
                        }
                        break;
                    case "btnNumber0":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 0;
                        }
                        break;

                    case "btnNumber1e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 1;
                        }
                        break;
                    case "btnNumber2e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 2;
                        }
                        break;
                    case "btnNumber3e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 3;
                        }
                        break;
                    case "btnNumber4e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 4;
                        }
                        break;
                    case "btnNumber5e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 5;
                        }
                        break;
                    case "btnNumber6e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 6;
                        }
                        break;
                    case "btnNumber7e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 7;
                        }
                        break;
                    case "btnNumber8e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 8;
                        }
                        break;
                    case "btnNumber9e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 9;
                        }
                        break;
                    case "btnNumber0e":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += 0;
                        }
                        break;
                    case "btnNumberComma":
                        if (focusedControl != null)
                        {
                            // The comma is appended as a fixed character, not as the culture's
                            // separator.
                            focusedControl.Text += ",";
                        }
                        break;
                    case "btnc":
                        if (focusedControl != null)
                        {
                            focusedControl.Text = "";
                        }
                        break;

                    case "btnNumberCommae":
                        if (focusedControl != null)
                        {
                            focusedControl.Text += ",";
                        }
                        break;
                    case "btnce":
                        if (focusedControl != null)
                        {
                            focusedControl.Text = "";
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }

        private void BtnPrevious_Click(object sender, RoutedEventArgs e)
        {
            // The date is read in the current culture; text it cannot read leaves the box as it is.
            if (!DateTime.TryParse(textBoxDateFrom.Text, out var date))
                return;
            // Steps back one day, then runs a fresh search for that day.
            textBoxDateFrom.Text = date.AddDays(-1).ToShortDateString(); ;
            SearchFunc();
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (!DateTime.TryParse(textBoxDateFrom.Text, out var date))
                return;
            // Steps forward one day, then runs a fresh search for that day.
            textBoxDateFrom.Text = date.AddDays(1).ToShortDateString(); ;
            SearchFunc();
        }

        /// <summary>
        /// Prints through PrintFunctions.Print_Z with the loaded report id.
        /// </summary>
        private async void BtnZbonPrint_Click(object sender, RoutedEventArgs e)
        {
            // globalKasseAfstemningId is 0 when no report is loaded.
            await PrintFunctions.Print_Z(globalKasseAfstemningId);
        }

        /// <summary>
        /// Switches between Collapsed and Visible; from Hidden it goes to Collapsed.
        /// </summary>
        private void BtnShowKeyboard_Click(object sender, RoutedEventArgs e)
        {
            gridNumberse.Visibility = gridNumberse.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
