/*
 * A SAF-T event: the report, event type, transaction and employee it belongs to, with its text and
 * a decimal amount.
 */
namespace Ixbenix.Models.SAFT
{
    /// <summary>
    /// A SAF-T cash-register event.
    /// </summary>
    public class EventModel
    {
        public int EventReportID { get; set; }
        public int EventTypeID { get; set; }
        public int TransID { get; set; }
        public int EmpID { get; set; }
        public string EventText { get; set; }
        public decimal EventAmount { get; set; }
    }
}
