using Ixbenix.Helper;
using Ixbenix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixbenix.Fiskaly
{
    /// <summary>
    /// The state a transaction is moved to: ACTIVE while it runs, FINISHED for a completed sale,
    /// CANCELLED when it is dropped.
    /// </summary>
    public enum TxState
    {
        ACTIVE,
        FINISHED,
        CANCELLED,
    }

    /// <summary>
    /// The kind of receipt a transaction signs.
    /// </summary>
    public enum ProcessDataStandardV1ReceiptReceipt_type
    {
        RECEIPT,
        ORDER,
        CANCELLATION,
    }

    /// <summary>
    /// German fiscal signing for the sale screen, with this computer's Fiskaly settings; the
    /// access token is kept in GlobalInfo.FiskalyAuthenticationModel between calls.
    /// </summary>
    public static class FiskalyAPI
    {
        /// <summary>
        /// The id of the started transaction, or "" when it could not be started.
        /// </summary>
        public static async Task<string> StartTransactionAsync(ProcessDataStandardV1ReceiptReceipt_type receiptType)
        {
            var client = NewClient();
            var transactionId = await client.StartTransactionAsync(receiptType);
            GlobalInfo.FiskalyAuthenticationModel = client.Authentication;
            return transactionId;
        }

        /// <summary>
        /// "" when the transaction was moved to the state, otherwise the errors.
        /// </summary>
        public static async Task<string> EndTransactionAsync(List<SaleLineModel> lines, decimal cash, decimal card, TxState state,
            ProcessDataStandardV1ReceiptReceipt_type receiptType, bool isExport, string transactionId)
        {
            var client = NewClient();
            var errors = await client.EndTransactionAsync(lines, cash, card, state, receiptType, isExport, transactionId);
            GlobalInfo.FiskalyAuthenticationModel = client.Authentication;
            return errors;
        }

        private static FiskalyClient NewClient()
        {
            return new FiskalyClient(GlobalInfo.FiskalySetting, GlobalInfo.ComputerId, GlobalInfo.Taxs)
            {
                Authentication = GlobalInfo.FiskalyAuthenticationModel
            };
        }
    }
}
