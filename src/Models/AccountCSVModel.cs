namespace Ixbenix.Models
{
    /// <summary>
    /// One line of the accounting export. Lines with the same Id form one voucher; Date is text
    /// (dd-MM-yyyy), a TaxId above 0 marks a VAT line and the Description "DIF" a difference line.
    /// The CSV export writes the properties in this order.
    /// </summary>
    public class AccountCSVModel
    {
        public int Id { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
        public string Account { get; set; }
        public decimal Amount { get; set; }
        public int TaxId { get; set; }
        public string TaxName { get; set; }
        public decimal TaxValue { get; set; }
        public string TaxValueTitle { get; set; }
    }
}
