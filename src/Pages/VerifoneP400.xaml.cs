/*
 * Drives a Verifone P400 payment terminal from button clicks. Each click builds a parameter object
 * with the library's builders and hands it to Messenger.Send. Every request carries
 * GlobalInfo.EcrId, and purchase and refund also parse the amount box and stamp a transaction id
 * from that id and the current time. ArgumentException, plus FormatException for the amount
 * buttons, is shown in a message box, while any other exception passes up to the caller.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Ixbenix.Helper;
using Verifone.Vim.Api;
using Verifone.Vim.Api.Common;
using Verifone.Vim.Api.Common.Token;
using Verifone.Vim.Api.Listeners;
using Verifone.Vim.Api.Parameters;
using Ixbenix.Dankort;
using Verifone.Vim.Api.Results;

namespace Ixbenix.Pages
{
    /// <summary>
    /// Interaction logic for VerifoneP400.xaml
    /// </summary>
    public partial class VerifoneP400 : UserControl
    {
        public VerifoneP400()
        {
            InitializeComponent();
        }

        private void Start_Click(object sender, RoutedEventArgs e)
        {
            // A new core object is made and initialised on every click but is not kept in a field,
            // and no other handler here uses it.
            var dankortCore = new DankortP400Core();
            dankortCore.InitialiseVim();
        }

        private void StartTransactionButton_Click(object sender, RoutedEventArgs e)
        {
            // NumberStyles.Float also accepts surrounding whitespace, a leading sign and an
            // exponent, so "1.5E2" becomes 150 where '.' is the culture's decimal point. Purchase
            // also asks for a NorwayLoyalty token.
            try
            {
                // decimal.Parse uses the current culture, so the amount text must match its
                // decimal separator, and a group separator is refused rather than read as one;
                // empty or non-numeric text sends nothing and shows the error.
                Messenger.Send(new TransactionParameters.PurchaseBuilder()
                    .EcrId(GlobalInfo.EcrId)
                    .ForceOffline(false)  // True/False should transaction be processed offline
                    .EcrTransactionId(new TransactionId(GlobalInfo.EcrId, DateTime.Now)) // Unique, ordered transaction id
                    .Amount(decimal.Parse(tbAmount.Text, NumberStyles.Float))
                    .Currency(CurrencyType.DKK)
                    .AddTokenRequest(new TokenRequest.Builder()
                        .Type(TokenType.NorwayLoyalty)
                        .Build())
                    .Build());
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                // Shows the message for an amount that cannot be parsed, including empty text, or
                // for a value a builder rejects.
                MessageBox.Show(ex.Message);
            }
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Logout, abort, admin and reconciliation requests need only the ECR id and parse
                // no text, so they catch only ArgumentException.
                Messenger.Send(new LogoutParameters.Builder()
                    .EcrId(GlobalInfo.EcrId)
                    .Build());
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void CancelTransaction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Messenger.Send(new AbortParameters.Builder()
                    .EcrId(GlobalInfo.EcrId)
                    .Build());
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Admin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OpenTerminal is the only service identification this page sends.
                Messenger.Send(new AdminParameters.Builder()
                    .EcrId(GlobalInfo.EcrId)
                    .ServiceIdentification(ServiceIdentificationType.OpenTerminal)
                    .Build());
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Refund_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refund parses the amount the same way as purchase, under the same culture rule,
                // but sets no offline flag and asks for no token.
                Messenger.Send(new TransactionParameters.RefundBuilder()
                    .EcrId(GlobalInfo.EcrId)
                    .EcrTransactionId(new TransactionId(GlobalInfo.EcrId, DateTime.Now)) // Unique, ordered transaction id
                    .Amount(decimal.Parse(tbAmount.Text, NumberStyles.Float))
                    .Currency(CurrencyType.DKK)
                    .Build());
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Afstemning_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Messenger.Send(new ReconciliationParameters.Builder()
                    .EcrId(GlobalInfo.EcrId)
                    .ReconciliationType(ReconciliationType.Reconciliation)
                    .Build());
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
