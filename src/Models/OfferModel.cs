/*
 * An offer: an optional id, a quantity, a price kept as text, and a start date with an optional
 * end date.
 */
using System;

namespace Ixbenix.Models
{
    public class OfferModel
    {
        public int? Id { get; set; }
        public int Quantity { get; set; }
        public string OfferPrice { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
