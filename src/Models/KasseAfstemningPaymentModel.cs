namespace Ixbenix.Models
{
    /// <summary>
    /// The amount taken by one payment (Id is the payment's id) during a daily report.
    /// </summary>
    public class KasseAfstemningPaymentModel
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
    }
}
