/*
 * A PosPlus log entry, tied to a receipt number and an event type id.
 */
namespace Ixbenix.Models.PosPlus
{
    public class PosPlusLogModel
    {
        public int ReceiptNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Sweden_PosPlusEventTypeId { get; set; }
    }
}
