/*
 * Holds the header values of one sale as plain auto-properties with no logic, validation or
 * computed members. Any agreement between the stored amounts must therefore be kept by the code
 * that fills it.
 */
using System;

namespace Ixbenix.Models
{
    public class SalesHeaderClass
    {
        public int BilagnrId { get; set; }
        /// <summary>
        /// If this is never set, it keeps the DateTime default, DateTime.MinValue.
        /// </summary>
        public DateTime Oprettelsesdato { get; set; }
        public int SalgerID { get; set; }
        public string SallerName { get; set; }
        public int KundeID { get; set; }
        /// <summary>
        /// DiscountPercent and DiscountAmount are stored separately, and neither is derived from
        /// the other here.
        /// </summary>
        public decimal DiscountPercent { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal Kontant { get; set; }
        public decimal Dankort { get; set; }
        public int kreditId { get; set; }
        public string Kommentar { get; set; }
        public string Kommentar2 { get; set; }
        /// <summary>
        /// Nothing in this class ties the Invoice flag to the InvoiceOrOrder text.
        /// </summary>
        public bool Invoice { get; set; }
        public string BilagOrOrderOrLastOne { get; set; }
        /// <summary>
        /// TotalBelob is stored as given and is not summed from the other amounts.
        /// </summary>
        public decimal TotalBelob { get; set; }
        public decimal TilbageBetaling { get; set; }
        public decimal KreditBelob { get; set; }
        public decimal GaveKortBelob { get; set; }
        public decimal NetAmount { get; set; }
        public decimal VatAmount { get; set; }
        public decimal InvoiceWeight { get; set; }
        public int InvoiceItemsQuntity { get; set; }
        public int ComputerId { get; set; }
        public bool IsTssComputer { get; set; }
        public string FiskalySaleHeaderQR { get; set; }
        public int PaymentId { get; set; }
        public string InvoiceOrOrder { get; set; }
        public bool IsOrderPayedInWP { get; set; }
    }
}
