using Ixbenix.Helper;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixbenix.Services.WooCommerce
{
    /// <summary>
    /// Sends the till's items to the shop as products, with their pictures; the item number is
    /// the product's sku.
    /// </summary>
    public class WooCommerceApiProduct : WooCommerceApi
    {
        public void StartProductWorker()
        {
            StartWorker(nameof(WooCommerceApiProduct), SendProductsAsync);
        }

        /// <summary>
        /// An item never sent is created in the shop, a changed one updated; either way it gets
        /// its product id and is marked sent.
        /// </summary>
        private async Task SendProductsAsync()
        {
            foreach (var item in await _getData.WordPressItemsNotSentAsync().ConfigureAwait(false))
            {
                var images = new List<object>();
                foreach (var image in await _getData.ItemImagesAsync(item.Id).ConfigureAwait(false))
                    images.Add(new { src = await UploadImageAsync($"{item.Varenr}_{image.ImageName}", image.Image).ConfigureAwait(false) });

                var product = new Dictionary<string, object>
                {
                    ["name"] = item.Beskrivelse,
                    ["sku"] = item.Varenr.ToString(),
                    ["regular_price"] = item.Price.ReturnDecimalFromText().ToString("0.00", CultureInfo.InvariantCulture),
                    ["description"] = item.Kommontar ?? "",
                    ["images"] = images
                };
                if (item.GroupWordPressId > 0)
                    product["categories"] = new[] { new { id = item.GroupWordPressId } };

                var answer = item.WordPressId > 0
                    ? await SendAsync(HttpMethod.Put, $"products/{item.WordPressId}", product).ConfigureAwait(false)
                    : await SendAsync(HttpMethod.Post, "products", product).ConfigureAwait(false);
                await _updateData.WP_ItemWordPressIsSentAsync(item.Id, (int)answer["id"], true).ConfigureAwait(false);
            }
        }
    }
}
