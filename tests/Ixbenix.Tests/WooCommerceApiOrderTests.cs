/*
 * Checks that WooCommerceApiOrder.ToTillOrder turns a deserialised shop order into a till header
 * and lines, finding each line item's till item by SKU in a dictionary.
 */
using System;
using System.Collections.Generic;
using Ixbenix.Models;
using Ixbenix.Models.WordPress;
using Ixbenix.Services.WooCommerce;
using Newtonsoft.Json;
using Xunit;

namespace Ixbenix.Tests
{
    public class WooCommerceApiOrderTests
    {
        private const string OrderJson = @"{
            ""id"": 727, ""number"": ""1042"", ""date_created"": ""2026-12-14T11:30:00"",
            ""total"": ""181.25"", ""total_tax"": ""36.25"", ""customer_note"": ""Ingen løg"",
            ""line_items"": [
                { ""name"": ""Burger"", ""sku"": ""12"", ""quantity"": 2, ""total"": ""100.00"", ""total_tax"": ""25.00"" },
                { ""name"": ""Ost"", ""sku"": ""30"", ""quantity"": 1, ""total"": ""45.00"", ""total_tax"": ""11.25"" },
                { ""name"": ""Gebyr"", ""sku"": """", ""quantity"": 1, ""total"": ""0.00"", ""total_tax"": ""0.00"" }
            ] }";

        [Fact]
        public void AShopOrderBecomesAnOnlineOrderWithTheTillsItems()
        {
            var order = JsonConvert.DeserializeObject<WooCommerceOrder>(OrderJson);
            // The empty-string key lets the fee line, which has a blank SKU, still find an entry.
            var items = new Dictionary<string, ItemModel>
            {
                ["12"] = new ItemModel { Id = 5, Varenr = 12, UnitId = 1, TaxId = 1 },
                ["30"] = new ItemModel { Id = 9, Varenr = 30, UnitId = 2, TaxId = 1 },
                [""] = new ItemModel()
            };

            var (header, lines) = WooCommerceApiOrder.ToTillOrder(order, items);

            Assert.Equal(new DateTime(2026, 12, 14, 11, 30, 0), header.Date);
            Assert.Equal("1042|Ingen løg", header.Kommentar);
            Assert.Equal("Online order", header.Kommentar2);
            // Amount is the order total, and NetAmount is the total minus total_tax: 181.25 -
            // 36.25 = 145.
            Assert.Equal(181.25, header.Amount);
            Assert.Equal(145.0, header.NetAmount);

            Assert.Equal(3, lines.Count);
            // Line prices include tax: Burger is 100 + 25 = 125 for quantity 2, so 62.5 each.
            Assert.Equal((5, 12, 2, 62.5m, 125m, 25m), (lines[0].ItemId, lines[0].ItemNumber, lines[0].Quantity, lines[0].DecimalPriceAsIs, lines[0].TotalPriceWithTax, lines[0].TotalTaxValue));
            // Ost's item has UnitId 2, and its quantity of 1 is expected as 1000, so the taxed
            // total 45 + 11.25 = 56.25 becomes 56.25 / 1000 = 0.05625 per unit.
            Assert.Equal((9, 1000, 0.05625m, 56.25m), (lines[1].ItemId, lines[1].Quantity, lines[1].PriceWithTax, lines[1].TotalPriceAsIs));
            // The fee maps to a bare ItemModel, yet its line must still carry UnitId 1 and the
            // shop's name as its description.
            Assert.Equal((0, 1, "Gebyr"), (lines[2].ItemId, lines[2].UnitId, lines[2].Description));
        }
    }
}
