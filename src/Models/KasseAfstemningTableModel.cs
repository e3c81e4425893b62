/*
 * Holds one row of cash count data: report id, register number, start amount, comment and outcome.
 */
namespace Ixbenix.Models
{
    public class KasseAfstemningTableModel
    {
        public int KasserapportId { get; set; }
        
        public int Kasenr { get; set; }        
        
        public decimal StartBelob { get; set; }
        
        public string Kommontar { get; set; }

        /// <summary>
        /// Being a nullable bool, this has three states: null when not yet decided, true, or false.
        /// </summary>
        public bool? KasseBlevStemet { get; set; }
    }
}
