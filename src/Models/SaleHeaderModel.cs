/*
 * Holds a receipt's or order's header as plain settable properties with no logic of its own; its
 * money amounts are doubles, unlike the decimal totals of the sale lines, so sums mixing the two
 * need a conversion.
 */
using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// A receipt or an order. SalerId and KundeId are stored as SalgerID and KundeID, CreditId as kreditId; Kommentar and Kommentar2 are an order's comment and type.
    /// </summary>
    public class SaleHeaderModel
    {
        public int Id { get; set; }
        /// <summary>
        /// Date is a DateTime here, while the accounting export and customer lines carry dates as
        /// dd-MM-yyyy text, so it must be formatted if copied there.
        /// </summary>
        public DateTime Date { get; set; }
        public int SalerId { get; set; }
        public int KundeId { get; set; }
        public int CreditId { get; set; }
        public double Kontant { get; set; }
        public double Dankort { get; set; }
        public double Amount { get; set; }
        public double Refund { get; set; }
        public double NetAmount { get; set; }
        public double VatAmount { get; set; }
        public double Weight { get; set; }
        public bool Export { get; set; }
        public string Kommentar { get; set; }
        public string Kommentar2 { get; set; }
        /// <summary>
        /// CustomerId sits beside KundeId as a separate property, and nothing here keeps the two
        /// equal.
        /// </summary>
        public int CustomerId { get; set; }
        public int CustomerLineId { get; set; }
        public int CompanyInformationId { get; set; }
        public string SalerName { get; set; }
        public double Discount { get; set; }
        public double DiscountPercent { get; set; }
        public double CreditAmount { get; set; }
        public string InvoiceOrOrder { get; set; }
        public bool IsOrderPayedInWPBoolean { get; set; }
        public bool IsPrinted { get; set; }
        public bool IsTss { get; set; }
        public string FiskalySaleHeaderQR { get; set; }
        public int PaymentId { get; set; }
    }
}
