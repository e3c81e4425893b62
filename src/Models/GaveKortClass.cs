using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// A use of a gift card: the receipt it paid or refunded and the amount (negative when paid with).
    /// </summary>
    public class GaveKortClass
    {
        public DateTime Dato { get; set; }
        public int Bilagnr { get; set; }
        public decimal Belob { get; set; }
        public string Kommentar { get; set; }
    }
}
