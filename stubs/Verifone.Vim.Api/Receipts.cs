// Stand-in for the Verifone VIM SDK of the P400 card terminal, which no package registry serves.
// The terminal is a device: this assembly only carries the types the program reads and writes,
// with the same namespaces; it talks to no terminal.
using System.Collections.Generic;
using Verifone.Vim.Api.Common.Content;
using Verifone.Vim.Api.Common.Receipt;

namespace Verifone.Vim.Api.Common.Content
{
    public class ContentText
    {
        public string PlainText { get; set; }
    }
}

namespace Verifone.Vim.Api.Common.Receipt
{
    public enum ReceiptDocumentType
    {
        Customer,
        Merchant,
    }

    public enum ReceiptFormatType
    {
        Text,
    }

    public class ReceiptContent
    {
        public ReceiptFormatType Format { get; set; }
        public ContentText Text { get; set; }
    }

    /// <summary>
    /// A receipt the terminal hands back with a transaction result.
    /// </summary>
    public class Receipt
    {
        public ReceiptDocumentType DocumentType { get; set; }
        public bool SignatureRequired { get; set; }
        public ReceiptContent Content { get; set; }
    }
}

namespace Verifone.Vim.Api.Results
{
    public class TransactionResult
    {
        public List<Receipt> Receipts { get; set; } = new List<Receipt>();
    }

    public class TransactionFailureResult
    {
        public List<Receipt> Receipts { get; set; } = new List<Receipt>();
    }
}

namespace Verifone.Vim.Api.DeviceRequests.Print
{
    /// <summary>
    /// A request from the terminal to print a text on the till's printer.
    /// </summary>
    public class PrintRequestData
    {
        public ReceiptContent Content { get; set; }
    }
}
