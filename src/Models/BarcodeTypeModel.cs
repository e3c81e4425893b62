/*
 * Data record describing a barcode type by id and name, with integer start and length settings for
 * the barcode, Kg and G parts.
 */
using System;

namespace Ixbenix.Models
{
    public class BarcodeTypeModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Computed on each read: Id 3 with Name "X" gives "3 - X"; the setter ignores any value
        /// assigned.
        /// </summary>
        public String DisplayName { get { return String.Format("{0} - {1}", Id, Name); } set { } }
        public int BarcodeStart { get; set; }
        public int BarcodeLength { get; set; }
        public int KgStart { get; set; }
        public int KgLength { get; set; }
        public int GStartd { get; set; }
        public int GLength { get; set; }
        public int BarcodeTypeLength { get; set; }
    }
}
