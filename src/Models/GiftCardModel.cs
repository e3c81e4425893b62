/*
 * A gift card whose Amount is held as text, with an optional expiry date.
 */
using System;

namespace Ixbenix.Models
{
    public class GiftCardModel
    {
        public string Number { get; set; }
        public string Amount { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}
