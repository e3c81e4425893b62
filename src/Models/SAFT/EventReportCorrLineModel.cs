/*
 * One correction line of an event report: its type and amount.
 */
namespace Ixbenix.Models.SAFT
{
    public class EventReportCorrLineModel
    {
        public string CorrLineType { get; set; }
        public decimal CorrLineAmnt { get; set; }
    }
}
