using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Ixbenix.Services.WooCommerce
{
    /// <summary>
    /// Sends the till's item groups to the shop as product categories.
    /// </summary>
    public class WooCommerceApiCategory : WooCommerceApi
    {
        public void StartCategoryWorker()
        {
            StartWorker(nameof(WooCommerceApiCategory), SendCategoriesAsync);
        }

        /// <summary>
        /// A group never sent is created in the shop, a changed one updated; either way it gets
        /// its category id and is marked sent.
        /// </summary>
        private async Task SendCategoriesAsync()
        {
            foreach (var group in await _getData.WordPressGroupsNotSentAsync().ConfigureAwait(false))
            {
                var category = new Dictionary<string, object>
                {
                    ["name"] = group.Name,
                    ["description"] = group.Description ?? ""
                };
                if (group.Image?.Length > 0)
                    category["image"] = new { src = await UploadImageAsync($"group_{group.Id}.png", group.Image).ConfigureAwait(false) };

                var answer = group.WordPressId > 0
                    ? await SendAsync(HttpMethod.Put, $"products/categories/{group.WordPressId}", category).ConfigureAwait(false)
                    : await SendAsync(HttpMethod.Post, "products/categories", category).ConfigureAwait(false);
                await _updateData.WP_GroupWordPressIsSentAsync(group.Id, (int)answer["id"], true).ConfigureAwait(false);
            }
        }
    }
}
