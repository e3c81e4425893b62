using Ixbenix.Enums;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.WordPress;
using Ixbenix.Repository;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace Ixbenix.Services.WooCommerce
{
    /// <summary>
    /// Takes the shop's paid orders into the till as open orders, marked paid online, and prints
    /// each on the kitchen printer.
    /// </summary>
    public class WooCommerceApiOrder : WooCommerceApi
    {
        /// <summary>
        /// The order type (Kommentar2) of an order from the shop.
        /// </summary>
        public const string OnlineOrder = "Online order";
        private readonly AddData _addData = new AddData();

        public void StartOrderWorker()
        {
            StartWorker(nameof(WooCommerceApiOrder), TakeOrdersAsync);
        }

        /// <summary>
        /// Orders the shop holds as paid and waiting (processing) that the till has not taken yet.
        /// </summary>
        private async Task TakeOrdersAsync()
        {
            var taken = await _getData.WordPressOrderNumbersAsync().ConfigureAwait(false);
            if (taken == null)
                return;
            var orders = (await SendAsync(HttpMethod.Get, "orders?status=processing&per_page=100").ConfigureAwait(false)).ToObject<List<WooCommerceOrder>>();
            foreach (var order in orders.Where(x => !taken.Contains(x.Number)))
            {
                var items = new Dictionary<string, ItemModel>();
                foreach (var sku in order.LineItems.Select(x => x.Sku ?? "").Distinct())
                    items[sku] = await _getData.ItemByIdentityAsync(sku).ConfigureAwait(false);

                var (header, lines) = ToTillOrder(order, items);
                header.SalerId = GlobalInfo.UserId;
                var headerId = await _addData.ImmediateBilagHeaderAsync(header, true).ConfigureAwait(false);
                if (headerId < 1)
                    continue;
                lines.Update(x => x.Id = headerId);
                await _addData.ImmediateBilagLinesAsync(GlobalInfo.ToDataTable(lines.Select(x => new SaleLineToDBModel(x)).ToList())).ConfigureAwait(false);
                Application.Current.Dispatcher.Invoke(() => PrintFunctions.PrintOnlineOrder(headerId));
            }
        }

        /// <summary>
        /// The till's order header and lines for a shop order. The order keeps "number|note" in
        /// Kommentar; each line is the till item whose number is its sku (item id 0 when there is
        /// none), at the shop's price with VAT. Shop quantities of weighed items are kilos, the
        /// till's grams.
        /// </summary>
        public static (SaleHeaderModel Header, List<SaleLineModel> Lines) ToTillOrder(WooCommerceOrder order, IDictionary<string, ItemModel> items)
        {
            var header = new SaleHeaderModel
            {
                Date = order.DateCreated,
                Amount = (double)order.Total,
                VatAmount = (double)order.TotalTax,
                NetAmount = (double)(order.Total - order.TotalTax),
                Kommentar = order.Number + "|" + order.CustomerNote,
                Kommentar2 = OnlineOrder
            };
            var lines = order.LineItems.Select(line =>
            {
                var item = items[line.Sku ?? ""];
                var unitId = item.UnitId == 0 ? (int)UnitMainModel.Piece : item.UnitId;
                var quantity = line.Quantity * (unitId == (int)UnitMainModel.Weight ? 1000 : 1);
                var total = line.Total + line.TotalTax;
                return new SaleLineModel
                {
                    ItemId = item.Id,
                    ItemNumber = item.Varenr,
                    Description = line.Name,
                    Quantity = quantity,
                    UnitId = unitId,
                    TaxId = item.TaxId,
                    PriceAsIs = (total / quantity).ToString(CultureInfo.InvariantCulture),
                    PriceWithTax = total / quantity,
                    TotalPriceAsIs = total,
                    TotalTaxValue = line.TotalTax,
                    TotalPriceWithTax = total
                };
            }).ToList();
            return (header, lines);
        }
    }
}
