/*
 * Lets a user log in to open or close the till. On construction, it asks the data layer whether a
 * till reconciliation is open and shows either the close button, or the open button together with
 * the start-amount field. Each action logs the user in again against the current username and
 * password fields and stores the result in the shared user field before writing. Opening records a
 * daily report start and a money count. Closing first sends an end-of-day command to an integrated
 * card terminal, then ends the current till report. Enter moves from username to password, and
 * then either closes the till or moves on to the start amount.
 */
using Ixbenix.Common;
using Ixbenix.Dankort;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using Ixbenix.View;
using Verifone.Vim.Api.Common;
using Verifone.Vim.Api.Parameters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Ixbenix.Pages
{
    /// <summary>
    /// Interaktionslogik for OpenClose.xaml
    /// </summary>
    public partial class OpenClose : Window
    {
        public OpenClose()
        {
            InitializeComponent();
            messageName = Helper.Language.GetUserLanguage(this, "OpenClose");
            WindowStartupLocation = WindowStartupLocation.Manual;
            
            txtBoxusername.Focus();

            // The start amount field gets its own Enter and text-input handlers, so Enter there
            // opens the till and typed characters are filtered.
            textBoxStartBelob.KeyDown += textBoxStartB_keyDown;
            textBoxStartBelob.PreviewTextInput += textBoxStartB_Textinput;

            Closing += globalFunctions.Window_Closing;
            // This runs without being awaited, so the buttons switch only once the status query
            // finishes, after the constructor has returned.
            ShowOpenOrCloseButton();
        }

        #region Declaration and Globale varheabnler

        readonly Dictionary<string, string> messageName = new();
        readonly GlobalFunctions globalFunctions = new();
        /// <summary>
        /// The user whose name and password were checked last.
        /// </summary>
        UserModel user;

        #endregion

        #region Methods
        /// <summary>
        /// Every caller repeats the login lookup, so a change to the username or password fields
        /// after the first check is picked up. A null user from the lookup counts as a failed
        /// login.
        /// </summary>
        private async Task<bool> CheckUser()
        {
            user = await new GetData().UserByLoginAsync(txtBoxusername.Text, txtBoxPassword.Password);
            return user != null;
        }
        /// <summary>
        /// An open till can only be closed, a closed one only opened with a start amount.
        /// </summary>
        private async void ShowOpenOrCloseButton()
        {
            var isOpen = await new GetData().KasseAfstemningStatusAsync();
            btnClose.Visibility = isOpen ? Visibility.Visible : Visibility.Hidden;
            btnOpen.Visibility = isOpen ? Visibility.Hidden : Visibility.Visible;
            labelStartBelob.Visibility = btnOpen.Visibility;
            textBoxStartBelob.Visibility = btnOpen.Visibility;
        }

        #endregion

        #region Events
        private void txtBoxusername_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtBoxPassword.Focus();
            }
        }

        /// <summary>
        /// A failed login clears both fields. On success, a visible close button means Enter closes
        /// the till at once; otherwise focus moves to the start amount, where a second Enter opens
        /// it.
        /// </summary>
        private async void txtBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!await CheckUser())
                {
                    txtBoxusername.Text = "";
                    txtBoxPassword.Password = "";
                    return;
                }
                else
                {
                    if (btnClose.Visibility == Visibility.Visible)
                    {
                        // buttonClose_Click checks the login again before doing anything.
                        buttonClose_Click(sender, e);
                        return;
                    }
                    if (btnClose.Visibility == Visibility.Hidden)
                    {
                        textBoxStartBelob.Focus();
                    }
                }
            }
        }

        private async void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            if (await CheckUser())
            { 
                // Only an empty field is refused here. The input filter keeps the text to digits
                // and the decimal separator.
                if (textBoxStartBelob.Text != "")
                {
                    try
                    {
                        // The field and button are locked before the awaits so a second click or
                        // Enter cannot start the day twice while the writes run.
                        textBoxStartBelob.IsReadOnly = true;
                        btnOpen.IsEnabled = false;
                        await new AddData().DailyReportStart(user.Id, user.Name, textBoxStartBelob.Text.ReturnDecimalFromText());
                        // The money count is written only after the daily report start has
                        // finished, and the window closes only if both succeed.
                        await new AddData().PengOptalingAsync();
                        Close();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
                else
                {
                    MessageBox.Show("Du skal angiv start beløb for at du kan åben kassen");
                }
            }
        }

        private async void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            if (await CheckUser())
            {
                // The PointWare terminal returns an error text, where an empty string means
                // success. An error is shown, but closing the till still goes ahead.
                if ((GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.Verifone_VX820_Yomani) && (GlobalInfo.CompanyInfo.IsDankortIntegrated)) // PointWare
                {
                    var pointWareEkspedient = new PointWareEkspedient();
                    var errorMessage = pointWareEkspedient.AdministrationCommand("endofday", GlobalInfo.CompanyInfo.DanPassword);
                    if (errorMessage != "")
                    {
                        MessageBox.Show(errorMessage);
                    }
                }


                if ((GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VerifoneP400) && (GlobalInfo.CompanyInfo.IsDankortIntegrated))//Verifone
                {
                    try
                    {
                        // For the P400, an end-of-day admin request with this register's EcrId is
                        // sent through Messenger. Only an ArgumentException is caught here, and
                        // the till close below still runs after it.
                        AdminParameters adminParameters = new AdminParameters.Builder().EcrId(GlobalInfo.EcrId).ServiceIdentification(ServiceIdentificationType.ENDOFDAY).Build();
                        Messenger.Send<AdminParameters>(adminParameters, null);
                    }
                    catch (ArgumentException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                try
                {

                    btnClose.IsEnabled = false;
                    // The report id comes from the reconciliation table read at this moment, so
                    // the report that is currently open is the one that gets ended.
                    await new AddData().KasseAlEnd((await new GetData().KasseAfstemningTableAsync()).KasserapportId, user.Id, user.Name);
                    Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                
            }
        }


        /// <summary>
        /// Only lets digits through to the start amount
        /// </summary>
        void textBoxStartB_Textinput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true drops the typed text. For example, "7" passes and "7a"
            // fails.
            e.Handled = !AreAllValidNumericCharsAndSymbol(e.Text);
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Events handler for the Keydown event that is used to watch the Enter Key
        /// </summary>
        void textBoxStartB_keyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                buttonOpen_Click(sender, e);
            }
        }

        /// <summary>
        /// This will test every textinput
        /// </summary>
        static bool AreAllValidNumericCharsAndSymbol(string str)
        {
            bool ret = true;

            // A single input that equals the culture's currency decimal separator is let through
            // as a whole, for example "," under da-DK. That character is not a digit, so it would
            // otherwise fail the check.
            if (str == NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator)
                return ret;

            int len = str.Length;

            for (int i = 0; i < len; ++i)
            {
                char c = str[i];
                // The result stays false once any character is not a digit. An empty string leaves
                // ret true.
                ret &= Char.IsDigit(c);
            }

            return ret;
        }
        /// <summary>
        /// Check if a window of type T with an optional name into the System.Windows.Application.Current.Windows collection
        /// </summary>
        /// <typeparam name="T">Type of window</typeparam>
        /// <param name="name">optional name</param>
        /// <returns>true if a window was found</returns>
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            // A null or empty name matches any open window of type T. Otherwise a window's Name
            // must equal the name exactly.
            return string.IsNullOrEmpty(name)
               ? Application.Current.Windows.OfType<T>().Any()            
               : Application.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }

        private void mainGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+L opens the language editor for this window's "OpenClose" texts.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.L)
                {
                    LanguageView langView = new LanguageView("OpenClose", "OpenClose");
                    langView.Show();

                }
            }
        }

        private void textBoxStartBelob_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all the text means a newly typed amount replaces the old one instead of
            // being added to it.
            textBoxStartBelob.SelectAll();
        }

        #endregion

    }
}
