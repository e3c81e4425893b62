using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixbenix.Models.WordPress
{
    /// <summary>
    /// The part of a WooCommerce order the till takes over: its number, date, totals, the
    /// customer's note and its lines.
    /// </summary>
    public class WooCommerceOrder
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("number")] public string Number { get; set; }
        [JsonProperty("date_created")] public DateTime DateCreated { get; set; }
        [JsonProperty("total")] public decimal Total { get; set; }
        [JsonProperty("total_tax")] public decimal TotalTax { get; set; }
        [JsonProperty("customer_note")] public string CustomerNote { get; set; }
        [JsonProperty("line_items")] public List<WooCommerceOrderLine> LineItems { get; set; } = new List<WooCommerceOrderLine>();
    }

    /// <summary>
    /// An order line; its sku is the till's item number. Total and TotalTax are the line's
    /// amount without VAT and its VAT.
    /// </summary>
    public class WooCommerceOrderLine
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("sku")] public string Sku { get; set; }
        [JsonProperty("quantity")] public int Quantity { get; set; }
        [JsonProperty("total")] public decimal Total { get; set; }
        [JsonProperty("total_tax")] public decimal TotalTax { get; set; }
    }
}
