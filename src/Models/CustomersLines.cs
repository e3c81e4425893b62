namespace Ixbenix.Models
{
    /// <summary>
    /// A line of a customer's account: a receipt to the customer, its date (dd-MM-yyyy), amount
    /// and the part of it on credit.
    /// </summary>
    public class CustomersLines
    {
        public string Dato { get; set; }
        public int Bilagnr { get; set; }
        public string Title { get; set; }
        public decimal Belob { get; set; }
        public string Kommentar { get; set; }
        public decimal Kredit { get; set; }
    }
}
