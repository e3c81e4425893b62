using System.Collections.Generic;

namespace Ixbenix.Models
{
    /// <summary>
    /// The card terminal's answer to a payment request, kept as JSON with the receipt.
    /// </summary>
    public class FlatPayConnectTransactionResponseModel
    {
        public bool TransApproved { get; set; }
        public string CardScheme { get; set; }
        public string Uti { get; set; }
        public List<string> CardholderReceipt { get; set; }
    }
}
