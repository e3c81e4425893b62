namespace Ixbenix.Models.FlatPay
{
    /// <summary>
    /// The FlatPay terminal of this computer.
    /// </summary>
    public class FlatPayModel
    {
        public string Tid { get; set; }
        public string GuId { get; set; }
    }
}
