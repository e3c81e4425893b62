/*
 * Data record for one open-to-close period: counted and recorded decimal amounts, open and close
 * times and names, computer id, start amount, comment, and an UdenlandskeValuta type with an
 * integer value.
 */
using System;

namespace Ixbenix.Models
{
    public class DailyReportModel
    {
        public int PengOptalingId { get; set; }
        public decimal CountedCash { get; set; }
        public decimal CountedDankort { get; set; }
        public decimal Cash { get; set; }
        public DateTime OpenDate { get; set; }
        public DateTime CloseDate { get; set; }
        public string OpenName { get; set; }
        public string CloseName { get; set; }
        public int ComputerId { get; set; }
        public decimal StartAmount { get; set; }
        public string Comment { get; set; }
        public string UdenlandskeValutaType { get; set; }
        public int UdenlandskeValutaValue { get; set; }
    }
}
