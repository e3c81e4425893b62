/*
 * Holds the fields sent to start a card terminal transaction.
 */
namespace Ixbenix.Models
{
    public class FlatPayConnectTransactionRequestModel
    {
        /// <summary>
        /// The lowercase names are kept as written, so any serializer that uses member names
        /// produces these exact keys.
        /// </summary>
        public int terminalId { get; set; }

        public string transactionType { get; set; }

        /// <summary>
        /// Amount is an int, so it holds whole numbers only.
        /// </summary>
        public int amount { get; set; }

        public string guid { get; set; }

        public string language { get; set; }

        public string reference { get; set; }

        /// <summary>
        /// Defaults to true for every new instance and stays true unless a caller sets it to false.
        /// </summary>
        public bool disableTerminalPrints { get; set; } = true;
    }
}
