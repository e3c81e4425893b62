using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// An item line of an offer being made: the item, the minimum quantity and total price the offer
    /// gives, the discount against the normal price, the dates and the offer the item has now.
    /// </summary>
    public class VarePris
    {
        public int Id { get; set; }
        public int Varenr { get; set; }
        public string Stregkode { get; set; }
        public string Modelnr { get; set; }
        public string Beskrivelse { get; set; }
        public int MiniAntal { get; set; }
        public decimal Pris { get; set; }
        public decimal RabatIKr { get; set; }
        public DateTime StartDato { get; set; }
        public DateTime? SlutDato { get; set; }
        public int? TilbudId { get; set; }
    }
}
