/*
 * Data record for one dated entry with tax name, description and decimal amounts; its payment and
 * tax pairs are stored as lists and read as dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixbenix.Models
{
    public class BugforingLightModel
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string TaxName { get; set; }
        public string Description { get; set; }
        public decimal TaxValue { get; set; }
        public decimal Cash { get; set; }
        public decimal Amount { get; set; }
        public decimal Dif { get; set; }
        public decimal NonCash { get; set; }
        public List<KeyValuePair<string, string>> PaymentKeyValueList { get; set; }

        /// <summary>
        /// Builds a new dictionary on every read, so edits to the result never reach
        /// PaymentKeyValueList; a duplicate key in the list makes ToDictionary throw, and so does a
        /// null list.
        /// </summary>
        public Dictionary<string, string> PaymentKeyValueDictionary
        {
            get
            {
                return PaymentKeyValueList.ToDictionary(kv => kv.Key, kv => kv.Value);
            }
        }

        public List<KeyValuePair<string, string>> TaxKeyValueList { get; set; }

        /// <summary>
        /// Follows the same rules as PaymentKeyValueDictionary: it is rebuilt on each read and
        /// throws on duplicate keys or a null TaxKeyValueList.
        /// </summary>
        public Dictionary<string, string> TaxKeyValueDictionary
        {
            get
            {
                return TaxKeyValueList.ToDictionary(kv => kv.Key, kv => kv.Value);
            }
        }
    }
}
