using Ixbenix.Helper;
using Verifone.Vim.Api;
using Verifone.Vim.Api.DeviceRequests.Display;
using Verifone.Vim.Api.DeviceRequests.Print;
using Verifone.Vim.Api.Listeners;
using Verifone.Vim.Api.Parameters;
using Verifone.Vim.Api.Results;

namespace Ixbenix.Dankort
{
    /// <summary>
    /// The till's link to the Verifone P400 terminal. The screens send their requests (purchase,
    /// refund, abort, log out, admin, reconciliation) with Messenger; they go to the terminal, and
    /// its answers come back with Messenger: transaction results and failures and display texts.
    /// Print requests go to the receipt printer.
    /// </summary>
    public class DankortP400Core : ITransactionListener, IDeviceRequestListener
    {
        private static VimApi _vim;

        /// <summary>
        /// Connects once per run of the program; later calls keep that connection.
        /// </summary>
        public void InitialiseVim()
        {
            if (_vim != null)
                return;
            _vim = new VimApi(GlobalInfo.EcrId, this, this);
            _vim.Connect();
            Messenger.Register<TransactionParameters>(this, _vim.Send);
            Messenger.Register<LogoutParameters>(this, _vim.Send);
            Messenger.Register<AbortParameters>(this, _vim.Send);
            Messenger.Register<AdminParameters>(this, _vim.Send);
            Messenger.Register<ReconciliationParameters>(this, _vim.Send);
        }

        public void OnTransactionResult(TransactionResult result)
        {
            Messenger.Send(result);
        }

        public void OnTransactionFailure(TransactionFailureResult result)
        {
            Messenger.Send(result);
        }

        public void OnDisplayRequest(DisplayRequestData request)
        {
            Messenger.Send(request);
        }

        public void OnPrintRequest(PrintRequestData request)
        {
            PrintFunctions.TerminalPrint(null, null, request);
        }
    }
}
