namespace Ixbenix.Models
{
    /// <summary>
    /// What the register took in between a daily report's opening and closing: cash, the day's
    /// sales, sales on credit and payments on customer credit.
    /// </summary>
    public class MoneyInBoxModel
    {
        public decimal Kontant { get; set; }
        public decimal kreditbetalingdankort { get; set; }
        public decimal kreditbetalingkontant { get; set; }
        public decimal TotalDagensSalg { get; set; }
        public decimal Kredit { get; set; }
        public decimal TotalKreditBetaling { get; set; }
    }
}
