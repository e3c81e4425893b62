using System;
using System.Collections.Generic;

namespace Ixbenix.Models
{
    /// <summary>
    /// One accounting voucher: the sales per tax, the payments per account and the counted
    /// difference.
    /// </summary>
    public class BugforingModel
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public decimal TaxValue { get; set; }
        public decimal Dif { get; set; }
        public List<KeyValuePair<string, string>> TaxKeyValueList { get; set; } = new List<KeyValuePair<string, string>>();
        public List<KeyValuePair<string, string>> PaymentKeyValueList { get; set; } = new List<KeyValuePair<string, string>>();
    }
}
