namespace Ixbenix.Models
{
    /// <summary>
    /// Keys of the CountryLanguage texts the accounting report prints; only the names are used.
    /// </summary>
    public class AppLanguageModel
    {
        public string RegistrationNo { get; set; }
        public string DateFrom { get; set; }
        public string Turnover { get; set; }
        public string SalesTax { get; set; }
        public string Purchase { get; set; }
        public string PurchaseVat { get; set; }
        public string TotalVat { get; set; }
        public string Id { get; set; }
        public string Date { get; set; }
        public string Description { get; set; }
        public string Amount { get; set; }
    }
}
