using System.Collections.Generic;

namespace Ixbenix.Models
{
    /// <summary>
    /// The running tally of one offer on the current sale: the items counted toward it and their first prices.
    /// </summary>
    public class OfferItems
    {
        public int OfferId { get; set; }
        public int OfferMinQtyDiff { get; set; }
        public int OfferMinQtySamm { get; set; }
        public decimal OfferTotalPrice { get; set; }
        public Dictionary<int,decimal> ItemIdAndPrice { get; set; }
        public Dictionary<int,int> ItemIdAndQty { get; set; }
    }
}
