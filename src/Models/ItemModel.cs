namespace Ixbenix.Models
{
    /// <summary>
    /// Prices, special prices and volume are kept as text with a decimal comma.
    /// </summary>
    public class ItemModel
    {
        public int Id { get; set; }
        public int Varenr { get; set; }
        public int UnitId { get; set; }
        public int TaxId { get; set; }
        public decimal TaxPercent { get; set; }
        /// <summary>
        /// The unit's short name; "G" for items sold by the gram.
        /// </summary>
        public string UnitName { get; set; }
        public string Beskrivelse { get; set; }
        public string Modelnr { get; set; }
        public string Stregkode { get; set; }
        public string Price { get; set; }
        public string SpecialPrice1 { get; set; }
        public string SpecialPrice2 { get; set; }
        public string SpecialPrice3 { get; set; }
        public string SpecialPrice4 { get; set; }
        public string SpecialPrice5 { get; set; }
        public string SpecialPrice6 { get; set; }
        public string SpecialPrice7 { get; set; }
        public string SpecialPrice8 { get; set; }
        public string SpecialPrice9 { get; set; }
        public string SpecialPrice10 { get; set; }
        public string VolumeLiter { get; set; }
        public int? Weight { get; set; }
        public int? OfferId { get; set; }
        public int? Row { get; set; }
        public int? Column { get; set; }
        public bool IsVisibleInWebSite { get; set; }
        public string Kommontar { get; set; }
        public string Passage { get; set; }
        public string Ingredients { get; set; }
        public TaxModel SelectedTax { get; set; }
        public CategoryModel SelectedCategory { get; set; }
        public UnitModel SelectedUnit { get; set; }
        public BarcodeTypeModel SelectedBarcodeType { get; set; }
        public ProducerModel SelectedProducer { get; set; }
        public GroupModel SelectedGroup { get; set; }
        /// <summary>
        /// The item's product id in the web shop, and the category id of its group there.
        /// </summary>
        public int WordPressId { get; set; }
        public int GroupWordPressId { get; set; }
    }
}
