using Ixbenix.Fiskaly;

namespace Ixbenix.Models.Fiskaly
{
    /// <summary>
    /// A Fiskaly signing transaction of this computer, by its TransactionId, and the kind of
    /// receipt it signs.
    /// </summary>
    public class FiskalyModel
    {
        public string TransactionId { get; set; }
        public ProcessDataStandardV1ReceiptReceipt_type Receipt_type { get; set; }
    }
}
