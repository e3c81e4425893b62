namespace Ixbenix.Models
{
    public class PaymentModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
