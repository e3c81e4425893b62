using Ixbenix.Common.MobilePay;
using Ixbenix.Helper;
using Ixbenix.Models.Mobilepay;
using Ixbenix.Models.Mobilepay.Request;
using Ixbenix.Models.Mobilepay.Response;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Ixbenix.Services.MobilePay
{
    /// <summary>
    /// Client of the MobilePay payment API at GlobalInfo.MobilePayInfo.BaseUrl: creates a
    /// payment, follows it until the customer has answered and captures it. It signs in with the
    /// merchant's client id and secret and keeps the access token in MobilePayInfo.MobilePayAuth.
    /// A failed call is logged and answered with an empty result.
    /// </summary>
    public class MobilePayApi
    {
        /// <summary>
        /// How long the customer has to approve a payment, and how often its state is read.
        /// </summary>
        private static readonly TimeSpan ApprovalTimeout = TimeSpan.FromMinutes(5);
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(1);
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly MobilePayBaseInfoModel _info;

        public MobilePayApi() : this(GlobalInfo.MobilePayInfo)
        {
        }

        public MobilePayApi(MobilePayBaseInfoModel info)
        {
            _info = info;
        }

        public async Task<MP_PaymentResponseModel> PostPaymentQRAsync(string idempotencyKey, MP_PaymentRequestModel paymentRequest)
        {
            try
            {
                using var response = await SendAsync(HttpMethod.Post, "epayment/v1/payments", paymentRequest, idempotencyKey).ConfigureAwait(false);
                return JsonConvert.DeserializeObject<MP_PaymentResponseModel>(await ReadAsync(response).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                LogFile.Write("MobilePay create payment", ex);
                return new MP_PaymentResponseModel();
            }
        }

        /// <summary>
        /// The payment's state once the customer has answered, or the last state read when the
        /// time to approve has run out.
        /// </summary>
        public async Task<MP_PaymentStatusModel> GetPaymentStatusAsync(string reference)
        {
            try
            {
                var watch = Stopwatch.StartNew();
                while (true)
                {
                    using var response = await SendAsync(HttpMethod.Get, "epayment/v1/payments/" + Uri.EscapeDataString(reference), null, null).ConfigureAwait(false);
                    var status = JsonConvert.DeserializeObject<MP_PaymentStatusModel>(await ReadAsync(response).ConfigureAwait(false));
                    if (status.state != SupportedMobilePayPaymentStates.CREATED.ToString() || watch.Elapsed >= ApprovalTimeout)
                        return status;
                    await Task.Delay(PollInterval).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                LogFile.Write("MobilePay payment state", ex);
                return new MP_PaymentStatusModel();
            }
        }

        /// <summary>
        /// Captures the approved amount; the HTTP status of the answer, 200 when it is captured,
        /// or 0 when the service cannot be reached.
        /// </summary>
        public async Task<int> PostPaymentCaptureAsync(string idempotencyKey, string reference, MP_PaymentRequestModel captureRequest)
        {
            try
            {
                using var response = await SendAsync(HttpMethod.Post, "epayment/v1/payments/" + Uri.EscapeDataString(reference) + "/capture",
                    new { modificationAmount = captureRequest.amount }, idempotencyKey).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    LogFile.Write("MobilePay capture " + reference, new HttpRequestException(await response.Content.ReadAsStringAsync().ConfigureAwait(false)));
                return (int)response.StatusCode;
            }
            catch (Exception ex)
            {
                LogFile.Write("MobilePay capture " + reference, ex);
                return 0;
            }
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, object body, string idempotencyKey)
        {
            var request = NewRequest(method, path);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await AccessTokenAsync().ConfigureAwait(false));
            if (idempotencyKey != null)
                request.Headers.Add("Idempotency-Key", idempotencyKey);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return await Client.SendAsync(request).ConfigureAwait(false);
        }

        /// <summary>
        /// The kept access token, or a new one when it has run out.
        /// </summary>
        private async Task<string> AccessTokenAsync()
        {
            var auth = _info.MobilePayAuth;
            if (!string.IsNullOrEmpty(auth?.access_token) && auth.ExpiresAt > DateTime.Now)
                return auth.access_token;

            var request = NewRequest(HttpMethod.Post, "accesstoken/get");
            request.Headers.Add("client_id", _info.ClientId);
            request.Headers.Add("client_secret", _info.ClientSecret);
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            auth = JsonConvert.DeserializeObject<MP_AuthModel>(await ReadAsync(response).ConfigureAwait(false));
            // A minute is kept in hand, so a token is not used at the moment it runs out.
            auth.ExpiresAt = DateTime.Now.AddSeconds(auth.expires_in.ReturnIntFromText() - 60);
            _info.MobilePayAuth = auth;
            return auth.access_token;
        }

        private HttpRequestMessage NewRequest(HttpMethod method, string path)
        {
            var request = new HttpRequestMessage(method, _info.BaseUrl.TrimEnd('/') + "/" + path);
            request.Headers.Add("Ocp-Apim-Subscription-Key", _info.SubscriptionKey);
            request.Headers.Add("Merchant-Serial-Number", _info.MerchantSerialNumber);
            return request;
        }

        private static async Task<string> ReadAsync(HttpResponseMessage response)
        {
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {content}");
            return content;
        }
    }
}
