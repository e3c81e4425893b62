namespace Ixbenix.Models
{
    /// <summary>
    /// A customer with an amount on credit (the credit customers tab).
    /// </summary>
    public class CustomerCreditModel
    {
        public int CustomerId { get; set; }
        public string Name { get; set; }
        public decimal Saldo { get; set; }
    }
}
