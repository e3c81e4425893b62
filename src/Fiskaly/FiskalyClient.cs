/*
 * Signs each sale with the Fiskaly service in two steps that must run in order.
 * StartTransactionAsync makes a new transaction id and creates the transaction as revision 1 in
 * the ACTIVE state. EndTransactionAsync, given that same id, writes the next revision with the
 * sale's totals and its final state. All instances share the HTTP client and the Revisions table,
 * while the access token lives on each instance and the caller carries it from one instance to the
 * next. Neither public method throws; each logs the failure and reports it through its string
 * result.
 */
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.Fiskaly;
using Ixbenix.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Ixbenix.Fiskaly
{
    /// <summary>
    /// Client of the Fiskaly signing service (KassenSichV, API version 2) at the setting's
    /// BaseUrl: signs a sale as a transaction of the TSS Tss_Id and client ClientId, started when
    /// the sale starts and finished with its amounts per VAT rate and per payment type. Each start
    /// and finish is also stored in Fiskaly_SaleHeader, the finished one with the QR text the
    /// receipt prints.
    /// </summary>
    public class FiskalyClient
    {
        /// <summary>
        /// One client serves every instance, and its 30-second timeout applies to each call,
        /// including the token request.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>
        /// The last revision of each transaction this run has written; every change needs the
        /// next one.
        /// </summary>
        private static readonly ConcurrentDictionary<string, int> Revisions = new ConcurrentDictionary<string, int>();
        private readonly FiskalySettingModel _setting;
        private readonly int _computerId;
        private readonly IList<TaxModel> _taxes;

        public FiskalyClient(FiskalySettingModel setting, int computerId, IList<TaxModel> taxes)
        {
            _setting = setting;
            _computerId = computerId;
            // Without tax rows VatRate finds no percent, so every line is put under NORMAL.
            _taxes = taxes ?? new List<TaxModel>();
        }

        /// <summary>
        /// Set by the caller before a call and read back after it; AccessTokenAsync replaces it
        /// whenever it fetches a new token.
        /// </summary>
        public Response Authentication { get; set; }

        public async Task<string> StartTransactionAsync(ProcessDataStandardV1ReceiptReceipt_type receiptType)
        {
            // The id is made here, and the PUT below creates the transaction under it.
            var transactionId = Guid.NewGuid().ToString();
            try
            {
                await PutTransactionAsync(transactionId, 1, new { state = TxState.ACTIVE.ToString(), client_id = _setting.ClientId }).ConfigureAwait(false);
                // Reached only when the PUT succeeded; a failed PUT stores nothing and the method
                // returns "".
                await Store(() => new AddData().FiskalySaleHeaderAsync(_computerId, 1, transactionId, DateTime.Now, TxState.ACTIVE.ToString())).ConfigureAwait(false);
                return transactionId;
            }
            catch (Exception ex)
            {
                LogFile.Write("Fiskaly start " + receiptType, ex);
                return "";
            }
        }

        public async Task<string> EndTransactionAsync(List<SaleLineModel> lines, decimal cash, decimal card, TxState state,
            ProcessDataStandardV1ReceiptReceipt_type receiptType, bool isExport, string transactionId)
        {
            try
            {
                // After a start in this run Revisions holds 1, so the finish writes revision 2;
                // for a transaction started in an earlier run the table is empty, and a service
                // answer of 3 gives 4.
                var revision = (Revisions.TryGetValue(transactionId, out var last) ? last : await LatestRevisionAsync(transactionId).ConfigureAwait(false)) + 1;
                var payments = new List<object>();
                // Zero amounts are left out, so a sale paid only by card sends a single NON_CASH
                // entry.
                if (cash != 0)
                    payments.Add(new { payment_type = "CASH", amount = Money(cash) });
                if (card != 0)
                    payments.Add(new { payment_type = "NON_CASH", amount = Money(card) });
                // Example: lines at 19 % totalling 10.00 and 5.00 plus a 7 % line of 2.50 give
                // NORMAL 15.00 and REDUCED_1 2.50; for an export every line goes under NULL.
                var receipt = new
                {
                    receipt_type = receiptType.ToString(),
                    amounts_per_vat_rate = lines.GroupBy(x => isExport ? "NULL" : VatRate(x.TaxId))
                        .Select(g => new { vat_rate = g.Key, amount = Money(g.Sum(x => x.TotalPriceWithTax)) }),
                    amounts_per_payment_type = payments
                };
                var answer = await PutTransactionAsync(transactionId, revision, new
                {
                    state = state.ToString(),
                    client_id = _setting.ClientId,
                    schema = new { standard_v1 = new { receipt } }
                }).ConfigureAwait(false);
                // An answer without QR data stores "".
                var qr = (string)answer["qr_code_data"] ?? "";
                await Store(() => new UpdateData().FiskalySaleHeaderFinishTransactionAsync(_computerId, revision, transactionId, DateTime.Now, state.ToString(), 0, qr, receiptType.ToString())).ConfigureAwait(false);
                return "";
            }
            catch (Exception ex)
            {
                LogFile.Write("Fiskaly " + state + " " + transactionId, ex);
                // Any non-empty result means the transaction was not moved to the state.
                return ex.Message;
            }
        }

        /// <summary>
        /// The Fiskaly name of a line's VAT rate: 19 % NORMAL, 7 % REDUCED_1, 0 % NULL.
        /// </summary>
        private string VatRate(int taxId)
        {
            var percent = _taxes.FirstOrDefault(x => x.Id == taxId)?.Percent;
            // An unknown tax id gives a null percent, which matches neither test and becomes
            // NORMAL, as does any rate other than 7 or 0.
            return percent == 7 ? "REDUCED_1" : percent == 0 ? "NULL" : "NORMAL";
        }

        private static string Money(decimal amount)
        {
            // The invariant culture keeps the decimal point a "." whatever the Windows locale, so
            // 12.5 is sent as "12.50".
            return amount.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private async Task<JObject> PutTransactionAsync(string transactionId, int revision, object body)
        {
            var answer = await SendAsync(HttpMethod.Put, $"tss/{_setting.Tss_Id}/tx/{transactionId}?tx_revision={revision}", body).ConfigureAwait(false);
            // Recorded only after success, because SendAsync throws on any error status.
            Revisions[transactionId] = revision;
            return answer;
        }

        /// <summary>
        /// For a transaction started in an earlier run of the program.
        /// </summary>
        private async Task<int> LatestRevisionAsync(string transactionId)
        {
            return (int)(await SendAsync(HttpMethod.Get, $"tss/{_setting.Tss_Id}/tx/{transactionId}", null).ConfigureAwait(false))["latest_revision"];
        }

        private async Task<JObject> SendAsync(HttpMethod method, string path, object body)
        {
            // Trimming the trailing slash keeps a BaseUrl ending in "/" from producing "//" in the
            // address.
            using var request = new HttpRequestMessage(method, _setting.BaseUrl.TrimEnd('/') + "/" + path);
            // The token is checked before every request and may cost an extra call to /auth.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await AccessTokenAsync().ConfigureAwait(false));
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The exception carries the status code and the response body, which the calling
            // method logs.
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {content}");
            return JObject.Parse(content);
        }

        /// <summary>
        /// The kept access token, or a new one when it has run out.
        /// </summary>
        private async Task<string> AccessTokenAsync()
        {
            // A kept token is reused only while more than 60 seconds of it remain; one expiring 30
            // seconds from now is replaced.
            if (!string.IsNullOrEmpty(Authentication?.access_token) && Authentication.access_token_expires_at > DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60)
                return Authentication.access_token;
            var body = JsonConvert.SerializeObject(new { api_key = _setting.API_KEY, api_secret = _setting.API_SECRET });
            using var response = await Client.PostAsync(_setting.BaseUrl.TrimEnd('/') + "/auth", new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {content}");
            // Kept on the instance so that FiskalyAPI can copy it back to GlobalInfo for the next
            // client.
            Authentication = JsonConvert.DeserializeObject<Response>(content);
            return Authentication.access_token;
        }

        /// <summary>
        /// Storing the transaction must not undo its signing: a failure is only logged.
        /// </summary>
        private static async Task Store(Func<Task<int>> write)
        {
            try
            {
                // The returned row count is not used.
                await write().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogFile.Write("Fiskaly_SaleHeader", ex);
            }
        }
    }
}
