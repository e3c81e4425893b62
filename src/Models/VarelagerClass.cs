/*
 * Holds one record's values as plain auto-properties without logic. Numeric fields default to zero
 * and strings to null until they are set.
 */
using System;

namespace Ixbenix.Models {
    public class VarelagerClass {
        public int Vareid { get; set; }
        public int Varenr { get; set; }
        public string Stregkode { get; set; }
        public string Modelnr { get; set; }
        public string Beskrivelse { get; set; }
        /// <summary>
        /// Antal is an int while Optaltantal and Difantal are decimals, and nothing here computes
        /// Difantal from the other two.
        /// </summary>
        public int Antal { get; set; }
        public decimal Optaltantal { get; set; }
        public decimal Difantal { get; set; }
        public decimal Udsalgspris { get; set; }
        public DateTime Oprettelsesdato { get; set; }
        public string Varegruppe { get; set; }
        public int VaegtIGram { get; set; }
        public decimal VolumeILiter { get; set; }
        public string Kommentar { get; set; }
        public string Enhed { get; set; }
        public string Producent { get; set; }
        public int OfferId { get; set; }
        public string Beskrivelse2 { get; set; }
        /// <summary>
        /// Nothing in this class links TaxId to a TaxModel.
        /// </summary>
        public int TaxId { get; set; }
        /// <summary>
        /// The three special prices are stored apart from Udsalgspris, and no code here chooses
        /// among them.
        /// </summary>
        public decimal SpecialPrice1 { get; set; }
        public decimal SpecialPrice2 { get; set; }
        public decimal SpecialPrice3 { get; set; }
    }
}
