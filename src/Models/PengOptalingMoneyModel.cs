/*
 * Links one money count row to its count, money type and payment.
 */
namespace Ixbenix.Models
{
    public class PengOptalingMoneyModel
    {
        public int Id { get; set; }

        public int PengOptalingId { get; set; }

        public int MoneyId { get; set; }

        /// <summary>
        /// Qty and Amount are set separately; nothing here computes Amount from Qty.
        /// </summary>
        public int Qty { get; set; }

        public decimal Amount { get; set; }

        public int PaymentId { get; set; }
        
    }
}
