/*
 * The header of one purchase invoice: the chosen supplier, payment and account, the amount,
 * weight, currency and tax values kept as text, whether the amount includes tax, optional invoice
 * and payment dates, the supplier's invoice number and a comment.
 */
using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// Amounts are kept as the text typed in, with a decimal comma.
    /// </summary>
    public class PurchaseHeaderModel
    {
        public int Id { get; set; }
        public SupplierModel SelectedSupplier { get; set; }
        public PaymentModel SelectedPayment { get; set; }
        public AccountModel SelectedAccount { get; set; }
        public string Amount { get; set; }
        public string Weight { get; set; }
        public string CurrencyValue { get; set; }
        public string TaxValue { get; set; }
        public bool IsIncludeTax { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public DateTime? PaymentDate { get; set; }
        public string ExternalInvoiceNo { get; set; }
        public string Comment { get; set; }
    }
}
