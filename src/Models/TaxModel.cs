/*
 * Holds one tax entry as plain settable properties.
 */
namespace Ixbenix.Models {
    public class TaxModel {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Percent has no range check.
        /// </summary>
        public decimal Percent { get; set; }
        public bool DefaultTax { get; set; }
        public string AccountNo { get; set; }
    }
}
