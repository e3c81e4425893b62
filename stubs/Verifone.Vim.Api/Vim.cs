// Part of the stand-in for the Verifone VIM SDK (see Receipts.cs): the connection to the terminal
// and the listeners it answers through. With no terminal behind it, it sends nothing and no answer
// comes back.
using Verifone.Vim.Api.Common.Receipt;
using Verifone.Vim.Api.DeviceRequests.Display;
using Verifone.Vim.Api.DeviceRequests.Print;
using Verifone.Vim.Api.Listeners;
using Verifone.Vim.Api.Parameters;
using Verifone.Vim.Api.Results;

namespace Verifone.Vim.Api
{
    /// <summary>
    /// The till's connection to the terminal: requests go out through Send, answers come back to
    /// the listeners.
    /// </summary>
    public class VimApi
    {
        public VimApi(string ecrId, ITransactionListener transactionListener, IDeviceRequestListener deviceRequestListener)
        {
        }

        public void Connect()
        {
        }

        public void Send(TransactionParameters parameters)
        {
        }

        public void Send(LogoutParameters parameters)
        {
        }

        public void Send(AbortParameters parameters)
        {
        }

        public void Send(AdminParameters parameters)
        {
        }

        public void Send(ReconciliationParameters parameters)
        {
        }
    }
}

namespace Verifone.Vim.Api.Listeners
{
    public interface ITransactionListener
    {
        void OnTransactionResult(TransactionResult result);
        void OnTransactionFailure(TransactionFailureResult result);
    }

    public interface IDeviceRequestListener
    {
        void OnDisplayRequest(DisplayRequestData request);
        void OnPrintRequest(PrintRequestData request);
    }
}

namespace Verifone.Vim.Api.DeviceRequests.Display
{
    /// <summary>
    /// A text the terminal asks the till to show the cashier.
    /// </summary>
    public class DisplayRequestData
    {
        public ReceiptContent Content { get; set; }
    }
}
