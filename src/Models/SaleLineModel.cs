using Ixbenix.Enums;
using Ixbenix.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Ixbenix.Models
{
    /// <summary>
    /// One line of a sale. Id is the line number on the screen and the receipt's id while the
    /// lines are saved. Every property has a setter, because grouped lines are copied property by
    /// property.
    /// </summary>
    public class SaleLineModel : INotifyPropertyChanged
    {
        private int _id;
        private int _itemId;
        private int _itemNumber;
        private string _description;
        private string _comment;
        private int? _offerId;
        private decimal _taxPercent;
        private int _quantity;
        private int _unitId;
        private string _unitName;
        private int _weight;
        private string _priceAsIs;
        private decimal _priceWithTax;
        private decimal _totalPriceAsIs;
        private decimal _totalTaxValue;
        private decimal _totalPriceWithTax;
        private int _taxId;
        private bool _isOffer;
        private bool _isPrinted;
        private int _varenrStegkodeModelnr;
        private DateTime? _tilbudStartDato;
        private DateTime? _tilbudSlutDato;

        public event PropertyChangedEventHandler PropertyChanged;

        public SaleLineModel()
        {
        }

        /// <summary>
        /// A line for one unit of the item, at its price for GlobalInfo.SpecialPriceLevel.
        /// </summary>
        public SaleLineModel(ItemModel item)
        {
            ItemId = item.Id;
            ItemNumber = item.Varenr;
            Description = item.Beskrivelse;
            Quantity = 1;
            UnitId = item.UnitId;
            UnitName = item.UnitName;
            Weight = item.Weight ?? 0;
            TaxId = item.TaxId;
            TaxPercent = item.TaxPercent;
            OfferId = item.OfferId;
            PriceAsIs = GlobalInfo.SpecialPriceLevel switch
            {
                1 => item.SpecialPrice1,
                2 => item.SpecialPrice2,
                3 => item.SpecialPrice3,
                4 => item.SpecialPrice4,
                5 => item.SpecialPrice5,
                6 => item.SpecialPrice6,
                7 => item.SpecialPrice7,
                8 => item.SpecialPrice8,
                9 => item.SpecialPrice9,
                10 => item.SpecialPrice10,
                _ => item.Price
            };
        }

        public int Id { get => _id; set => Set(ref _id, value); }
        public int ItemId { get => _itemId; set => Set(ref _itemId, value); }
        public int ItemNumber { get => _itemNumber; set => Set(ref _itemNumber, value); }
        public string Description { get => _description; set => Set(ref _description, value); }
        /// <summary>
        /// A note printed under the line; it keeps the line apart from other lines of the same item.
        /// </summary>
        public string Comment { get => _comment; set => Set(ref _comment, value); }
        public int? OfferId { get => _offerId; set => Set(ref _offerId, value); }
        public decimal TaxPercent { get => _taxPercent; set => Set(ref _taxPercent, value); }
        public int Quantity { get => _quantity; set => Set(ref _quantity, value); }
        public int UnitId { get => _unitId; set => Set(ref _unitId, value); }
        public string UnitName { get => _unitName; set => Set(ref _unitName, value); }
        public int Weight { get => _weight; set => Set(ref _weight, value); }
        /// <summary>
        /// The unit price as text with a decimal comma.
        /// </summary>
        public string PriceAsIs { get => _priceAsIs; set { Set(ref _priceAsIs, value); OnPropertyChanged(nameof(DecimalPriceAsIs)); } }
        /// <summary>
        /// Read-only in effect: PriceAsIs as a number; the setter ignores its value.
        /// </summary>
        public decimal DecimalPriceAsIs { get => TryParse.ReturnDecimalFromText(PriceAsIs ?? ""); set { } }
        public decimal PriceWithTax { get => _priceWithTax; set => Set(ref _priceWithTax, value); }
        public decimal TotalPriceAsIs { get => _totalPriceAsIs; set => Set(ref _totalPriceAsIs, value); }
        public decimal TotalTaxValue { get => _totalTaxValue; set => Set(ref _totalTaxValue, value); }
        public decimal TotalPriceWithTax { get => _totalPriceWithTax; set => Set(ref _totalPriceWithTax, value); }
        public int TaxId { get => _taxId; set => Set(ref _taxId, value); }
        /// <summary>
        /// Read-only in effect: the number of units the line counts as; a weighed line is one.
        /// </summary>
        public int UnitQuantity { get => UnitId == (int)UnitMainModel.Weight ? 1 : Quantity; set { } }
        public bool IsOffer { get => _isOffer; set => Set(ref _isOffer, value); }
        public bool IsPrinted { get => _isPrinted; set => Set(ref _isPrinted, value); }
        /// <summary>
        /// Which item number the receipt shows: 1 item number, 2 model number, 3 barcode.
        /// </summary>
        public int VarenrStegkodeModelnr { get => _varenrStegkodeModelnr; set => Set(ref _varenrStegkodeModelnr, value); }
        public DateTime? TilbudStartDato { get => _tilbudStartDato; set => Set(ref _tilbudStartDato, value); }
        public DateTime? TilbudSlutDato { get => _tilbudSlutDato; set => Set(ref _tilbudSlutDato, value); }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
