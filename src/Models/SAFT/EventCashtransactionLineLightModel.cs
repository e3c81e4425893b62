namespace Ixbenix.Models.SAFT
{
    /// <summary>
    /// One line of a signed cash transaction. The properties are in the column order of the table type that EventCashTransactionLine_Add takes.
    /// </summary>
    public class EventCashtransactionLineLightModel
    {
        public int EventCashtransactionId { get; set; }
        public int LineID { get; set; }
        public string LineType { get; set; }
        public char AmntTp { get; set; }
    }
}
