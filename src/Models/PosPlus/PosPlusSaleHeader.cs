namespace Ixbenix.Models.PosPlus
{
    /// <summary>
    /// The PosPlus receipt number given to a sale.
    /// </summary>
    public class PosPlusSaleHeader
    {
        public int Id { get; set; }
        public int ReceiptNumber { get; set; }
    }
}
