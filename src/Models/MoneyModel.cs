namespace Ixbenix.Models
{
    /// <summary>
    /// A coin or bank note of the company's country. Qty and Amount hold what was counted of it;
    /// a PaymentId above 0 makes the row a counted digital payment instead.
    /// </summary>
    public class MoneyModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Value { get; set; }
        public bool IsCoin { get; set; }
        public int PaymentId { get; set; }
        public int Qty { get; set; }
        public decimal Amount { get; set; }
    }
}
