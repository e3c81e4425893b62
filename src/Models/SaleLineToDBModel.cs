using System;

namespace Ixbenix.Models
{
    /// <summary>
    /// A sale line as the table type SaleLineToDBModel takes it. Its columns match by position,
    /// so the properties keep the type's column order.
    /// </summary>
    public class SaleLineToDBModel
    {
        public SaleLineToDBModel(SaleLineModel line)
        {
            HeaderId = line.Id;
            ItemId = line.ItemId;
            ItemNumber = line.ItemNumber;
            Description = line.Description;
            Comment = line.Comment;
            Quantity = line.Quantity;
            UnitId = line.UnitId;
            UnitName = line.UnitName;
            Weight = line.Weight;
            PriceAsIs = line.DecimalPriceAsIs;
            PriceWithTax = line.PriceWithTax;
            TotalPriceAsIs = line.TotalPriceAsIs;
            TotalTaxValue = line.TotalTaxValue;
            TotalPriceWithTax = line.TotalPriceWithTax;
            TaxId = line.TaxId;
            IsOffer = line.IsOffer;
            VarenrStegkodeModelnr = line.VarenrStegkodeModelnr;
            TilbudStartDato = line.TilbudStartDato;
            TilbudSlutDato = line.TilbudSlutDato;
            IsPrinted = line.IsPrinted;
        }

        /// <summary>
        /// The receipt or order the line belongs to.
        /// </summary>
        public int HeaderId { get; set; }
        public int ItemId { get; set; }
        public int ItemNumber { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public int Quantity { get; set; }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
        public int Weight { get; set; }
        public decimal PriceAsIs { get; set; }
        public decimal PriceWithTax { get; set; }
        public decimal TotalPriceAsIs { get; set; }
        public decimal TotalTaxValue { get; set; }
        public decimal TotalPriceWithTax { get; set; }
        public int TaxId { get; set; }
        public bool IsOffer { get; set; }
        public int VarenrStegkodeModelnr { get; set; }
        public DateTime? TilbudStartDato { get; set; }
        public DateTime? TilbudSlutDato { get; set; }
        /// <summary>
        /// The line went to the kitchen already; an order saved again keeps it so.
        /// </summary>
        public bool IsPrinted { get; set; }
    }
}
