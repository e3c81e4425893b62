using System;
using Caliburn.Micro;

namespace Ixbenix.Models
{
    /// <summary>
    /// A row of the purchase report; its changes reach the report's collection.
    /// </summary>
    public class InvoiceHeader : PropertyChangedBase
    {
        public int Id { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public string SupplierName { get; set; }
        public string ExternalInvoiceNo { get; set; }
        public string AccountName { get; set; }
        public string PaymentName { get; set; }
        public decimal Amount { get; set; }
        public decimal TaxValue { get; set; }
        public string Comment { get; set; }
    }
}
