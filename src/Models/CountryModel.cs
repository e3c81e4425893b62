/*
 * Describes one country's id, name, code, currency, number of decimal places and two flags.
 */
namespace Ixbenix.Models
{
    public class CountryModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsRounding { get; set; }

        public bool IsTss { get; set; }

        public string CountryCode { get; set; }

        public string CountryCurrency { get; set; }

        /// <summary>
        /// An int with no range check, so a negative count is stored unchanged.
        /// </summary>
        public int DecimalPlace { get; set; }
    }
}
