/*
 * Cash reconciliation page for WPF that loads its localized messages without blocking the
 * constructor, starts the date box at today, and disables itself unless the user holds both
 * daily-report rights. Its company header shows the name and CVR number. Keystroke handlers let
 * numeric boxes accept only digits and the culture's decimal separator, with one variant also
 * taking the negative sign. Printing sends the whole print grid to a printer picked in a dialog,
 * and Ctrl+L opens a language editor for this page.
 */
using Ixbenix.Helper;
using Ixbenix.View;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ixbenix.Pages
{
    public partial class KasseAfstemningAll : UserControl, ISwitchable
    {
        /// <summary>
        /// Windows spooler call that sets the default printer by name. With SetLastError, a false
        /// result can be explained through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name);
        private PrintDocument printZ = new PrintDocument();

        GlobalFunctions globalFunctions = new GlobalFunctions();

        private int globalKasseAfstemningId;

        Dictionary<string, string> messageName = new Dictionary<string, string>();

        public KasseAfstemningAll()
        {
            InitializeComponent();
            // The worker thread just hands the work back to the UI dispatcher. Invoke returns once
            // the async lambda reaches its first await, so messageName is assigned later and holds
            // the empty initial dictionary until then.
            Thread menuThread = new Thread(() =>
            { 
                this.Dispatcher.Invoke(new Action(async () => {

                    messageName = await Ixbenix.Helper.Language.GetUserLanguage(this, "KasseAfstemning", "");
                    return;
                }));
            });
            menuThread.Start();
            // DateTime.ToString() uses the current culture and includes the midnight time part.
            textBoxDateFrom3.Text = DateTime.Today.ToString() ?? "";

            // If either DailyReportTab1 or DailyReportTab2 is false, the whole control is disabled. Both rights
            // are needed to use it.
            if (GlobalInfo.UsersRights.DailyReportTab1 == false)
            {
                IsEnabled = false;
            }


            if (GlobalInfo.UsersRights.DailyReportTab2 == false)
            {
                IsEnabled = false;
            }

            btnPrintOne3.Click += Button_Print3_Click;

            // If reading the company info throws, the header text blocks keep their default text.
            try
            {
                tbCompanyName3.Text = GlobalInfo.CompanyInfo.Navn;
                tbCompanyCvr3.Text = "CVR nr.: " + GlobalInfo.CompanyInfo.CVR;
            }
            catch (Exception)
            {
            }


        }

        private void TextBox_Textinput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true stops the typed text from reaching the TextBox, so "5" gets
            // through and "a" is dropped.
            e.Handled = !AreAllValidNumericCharsAndSymbol(e.Text);
            base.OnPreviewTextInput(e);
        }

        private void TextBox_TextinputNegative(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !AreAllValidNumericCharsAndSymbolAndNegative(e.Text); ;
            base.OnPreviewTextInput(e);
        }

        private static bool AreAllValidNumericCharsAndSymbol(string str)
        {
            bool ret = true;
            // The separator is accepted only as the whole input; if digits come with it, IsDigit
            // fails on the separator. An empty string returns true because the loop never runs.
            if (str == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
            {
                return ret;
            }

            foreach (char c in str)
            {
                ret &= char.IsDigit(c);

            }
            return ret;
        }

        private static bool AreAllValidNumericCharsAndSymbolAndNegative(string str)
        {
            bool ret = true;
            // Only single keystrokes are checked, so where a separator or sign lands, and how many
            // there are, is not checked here.
            if (str == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator || str == CultureInfo.CurrentCulture.NumberFormat.NegativeSign)
            {
                return ret;
            }

            foreach (char c in str)
            {
                ret &= char.IsDigit(c);

            }
            return ret;
        }


        private void Button_Print3_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog printDialog = new PrintDialog();

            string name = "kasseafstemning";
            try
            {
                // The print job name becomes "kasseafstemning", a space, and the current date box
                // text.
                name = name + " " + textBoxDateFrom3.Text;
            }
            catch (Exception)
            {
            }

            // ShowDialog returns a nullable bool, so cancelling or closing the dialog prints
            // nothing.
            if ((printDialog.ShowDialog() == true))
            {
                printDialog.PrintVisual(printGrid3, name);
            }
        }



        private void ReleaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                // The error text starts with the localized message stored under key m19.
                System.Windows.MessageBox.Show(messageName["m19"] + ex.ToString());
            }
            finally
            {
                // This runs whether or not the COM release succeeded.
                GC.Collect();
            }
        }

        private void BtMenu_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void SearchFuncFan3()
        {


        }



        /// <summary>
        /// Empties every reconciliation input and result field so another lookup starts from blank.
        /// </summary>
        private void NullstilAlleFan3()
        {
            textBoxKredit3.Text = "";
            textBoxKredit33.Text = "";
            TextBlockKasseAfstemningDate3.Text = "";
            TextBlockStartBelob3.Text = "";
            textBoxDankortOverBelob3.Text = "";
            TextBlockKAsseDankort3.Text = "";
            TextBlockKAsseKontant3.Text = "";
            TextBlockKAsseTotal3.Text = "";
            textBoxDankort3.Text = "";
            textBoxKontant3.Text = "";
            textBoxTotal3.Text = "";
            textBoxTotalMonter3.Text = "";
            textBoxDifIAlt3.Text = "";


        }

        private void MainGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Either Ctrl key held while L is pressed opens the editor for the "KasseAfstemning"
            // section, keyed by this class's runtime name.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.L)
                {
                   LanguageView languageView = new LanguageView("KasseAfstemning", this.GetType().Name);
                    languageView.Show();
                }
            }
        }

        /// <summary>
        /// Part of ISwitchable; the passed state is ignored here.
        /// </summary>
        public void UtilizeState(object state)
        {
        }

        private void BtnSearch3_Click(object sender, RoutedEventArgs e)
        {
            SearchFuncFan3();
        }

        private void BtnZbonPrint_Click(object sender, RoutedEventArgs e)
        {


        }

    }

}
