/*
 * A payment type: its name and whether it is active, internal and counted as revenue.
 */
namespace Ixbenix.Models
{
    public class PaymentModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsInternalPayment { get; set; }
        public bool IsRevenue { get; set; }
    }
}
