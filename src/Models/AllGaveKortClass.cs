using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// A gift card: what it was sold for, what is left on it and when it runs out.
    /// </summary>
    public class AllGaveKortClass
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public decimal Amount { get; set; }
        public decimal Rest { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}
