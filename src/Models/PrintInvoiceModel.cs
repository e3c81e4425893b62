/*
 * Groups what one invoice print needs: sale header and lines, customer, company info, a FlatPay
 * sale header, and decimal taxes.
 */
using Ixbenix.Models.FlatPay;
using System.Collections.Generic;

namespace Ixbenix.Models
{
    public class PrintInvoiceModel
    {
        public SaleHeaderModel Header { get; set; }
        public List<SaleLineModel> Lines { get; set; }
        public CustomerModel Customer { get; set; }
        /// <summary>
        /// Each decimal amount is keyed by an integer.
        /// </summary>
        public Dictionary<int, decimal> Taxs { get; set; }
        public FlatPaySaleHeaderModel FlatPay { get; set; }
        public CompanyModel CompanyInfo { get; set; }
    }
}
