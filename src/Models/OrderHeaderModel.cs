/*
 * Carries one order header. It holds creation time, comments, payment split, amounts, a flat copy
 * of customer details, the user and seller, the computer id and status flags.
 */
using System;

namespace Ixbenix.Models
{
    public class OrderHeaderModel
    {
        public int Id { get; set; }

        /// <summary>
        /// CreatedDate is a non-nullable DateTime, so an unset header reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        public string Comment { get; set; }

        public string Comment2 { get; set; }   

        /// <summary>
        /// Cash, Dankort and Amount are independent decimals; nothing here keeps Amount equal to
        /// Cash plus Dankort.
        /// </summary>
        public decimal Cash { get; set; }

        public decimal Dankort { get; set; }

        public decimal Amount { get; set; }

        public int CustomerLineId { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerAddress { get; set; }

        public string CustomerCity { get; set; }

        public string CustomerPostalCode { get; set; }

        public string CustomerTlf { get; set; }

        public string CustomerEmail { get; set; }

        public string CustomerCVR { get; set; }

        public string UserName { get; set; }

        public int CompanyInformationI { get; set; }

        public string SallerName { get; set; }

        public bool IsPrinted { get; set; }

        public string InvoiceOrOrder { get; set; }
        
        /// <summary>
        /// NetAmount and VatAmount are also stored separately, with no check that they add up to
        /// Amount.
        /// </summary>
        public decimal NetAmount { get; set; }

        public decimal VatAmount { get; set; }

        public decimal TotalWeight { get; set; }

        public int ComputerId { get; set; }

        public bool IsTss { get; set; }

        public string FiskalySaleHeaderQR { get; set; }

        /// <summary>
        /// False by default until a caller marks the order as in progress.
        /// </summary>
        public bool IsOrderInProgress { get; set; } 
    }
}
