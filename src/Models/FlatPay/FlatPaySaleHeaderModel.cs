namespace Ixbenix.Models.FlatPay
{
    /// <summary>
    /// The FlatPay answer kept with a receipt; FlatpayResponse is the terminal's JSON.
    /// </summary>
    public class FlatPaySaleHeaderModel
    {
        public int Id { get; set; }
        public string FlatpayResponse { get; set; }
    }
}
