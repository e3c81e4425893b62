/*
 * Starts VexelPay payments and reads their state by uti. Both public calls go through SendAsync,
 * which throws on a non-success answer; each caller catches, writes the error to LogFile with its
 * reference or uti, and returns a new, empty model.
 */
using Ixbenix.Helper;
using Ixbenix.Models.VexelPay;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Ixbenix.Services.VexelPay
{
    /// <summary>
    /// Client of the VexelPay service at GlobalInfo.VexelPayInfo.BaseUrl, which runs payments on
    /// the terminal Tid; calls are signed with the AuthToken. A failed call is logged and answered
    /// with an empty result.
    /// </summary>
    public class VexelPayApi
    {
        /// <summary>
        /// One client for every instance, so connections are reused; 30-second limit per call.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly VexelPayModel _info;

        public VexelPayApi() : this(GlobalInfo.VexelPayInfo)
        {
        }

        public VexelPayApi(VexelPayModel info)
        {
            _info = info;
        }

        public async Task<VexelPayTransactionResponseModel> PostTransactionAsync(VexelPayTransactionRequestModel request)
        {
            try
            {
                // Only these fields are sent; the terminal id comes from the settings, not the
                // request.
                var body = new { tid = _info.Tid, request.amountTrans, request.transType, request.reference };
                return JsonConvert.DeserializeObject<VexelPayTransactionResponseModel>(await SendAsync(HttpMethod.Post, "transactions", body).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                LogFile.Write("VexelPay start " + request.reference, ex);
                return new VexelPayTransactionResponseModel();
            }
        }

        public async Task<VexelPayStatusesModel> GetTransactionAsync(string uti)
        {
            try
            {
                // The uti is escaped so it stays a single path segment.
                return JsonConvert.DeserializeObject<VexelPayStatusesModel>(await SendAsync(HttpMethod.Get, "transactions/" + Uri.EscapeDataString(uti), null).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                LogFile.Write("VexelPay transaction " + uti, ex);
                return new VexelPayStatusesModel();
            }
        }

        private async Task<string> SendAsync(HttpMethod method, string path, object body)
        {
            // The trailing slash is trimmed so BaseUrl joins path with exactly one slash.
            using var request = new HttpRequestMessage(method, _info.BaseUrl.TrimEnd('/') + "/" + path);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _info.AuthToken);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The status code and body go into the exception text, so the caller's log shows why
            // the call failed.
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {content}");
            return content;
        }
    }
}
