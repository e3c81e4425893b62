/*
 * Turns a Swedish till's sale lines into a receipt JSON and posts it to the control unit's
 * /receipts endpoint. PostTransactionAsync serializes the receipt once, logs it as a request
 * event, sends it, and logs the answer as a response or error event through
 * AddData.SwedenPosPlusLogAsync. A thrown exception is caught after the request log, logged, and
 * returned as a failed HttpResponseModel, so callers check IsSuccessStatusCode rather than catch.
 */
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.PosPlus;
using Ixbenix.Repository;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Ixbenix.Services.PosPlus
{
    /// <summary>
    /// Client of the Swedish control-unit service (PosPlus): every receipt of a Swedish till is
    /// registered there. The connection comes from GlobalInfo.PosPlusBaseInfo; each request and
    /// its answer are logged in Sweden_PosPlusLog.
    /// </summary>
    public class PosPlusApi
    {
        /// <summary>
        /// Event type ids written to Sweden_PosPlusEventTypeId, one per log row: request sent,
        /// success answer, failure or exception.
        /// </summary>
        private const int RequestEvent = 1;
        private const int ResponseEvent = 2;
        private const int ErrorEvent = 3;
        /// <summary>
        /// Shared by every instance, so connections are reused; a call waits at most 30 seconds.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly AddData _addData = new AddData();

        /// <summary>
        /// Registers one receipt: its lines and the amount and VAT per tax rate. isCopy marks a
        /// reprint, isRefund a return; originalReceiptNumber is the receipt a return refers to.
        /// </summary>
        public async Task<HttpResponseModel> PostTransactionAsync(int receiptNumber, List<SaleLineModel> lines, DateTime date, bool isRefund, bool isCopy, int? originalReceiptNumber)
        {
            var baseInfo = GlobalInfo.PosPlusBaseInfo;
            // A copy flag wins over refund: isCopy and isRefund both true gives "COPY". The vats
            // list has one entry per TaxId: lines of TaxId 1 totalling 50.00 and 75.00 give amount
            // 125.00. Percent falls back to 0 when GlobalInfo.Taxs is null or lacks that id.
            var receipt = new
            {
                corporateId = baseInfo.CorporateId,
                cashRegisterName = baseInfo.CashRegisterName,
                controlUnitSerial = baseInfo.ControlUnitSerial,
                applicationPackage = baseInfo.ApplicationPackage,
                receiptNumber,
                originalReceiptNumber,
                date = date.ToString("yyyy-MM-ddTHH:mm:ss"),
                receiptType = isCopy ? "COPY" : isRefund ? "REFUND" : "NORMAL",
                totalAmount = lines.Sum(x => x.TotalPriceWithTax),
                vats = lines.GroupBy(x => x.TaxId).Select(g => new
                {
                    percent = GlobalInfo.Taxs?.FirstOrDefault(t => t.Id == g.Key)?.Percent ?? 0,
                    amount = g.Sum(x => x.TotalPriceWithTax),
                    vatAmount = g.Sum(x => x.TotalTaxValue)
                }),
                lines = lines.Select(x => new
                {
                    description = x.Description,
                    quantity = x.Quantity,
                    amount = x.TotalPriceWithTax,
                    vatAmount = x.TotalTaxValue
                })
            };
            // The same string is logged and sent, so the request log matches the body exactly.
            var json = JsonConvert.SerializeObject(receipt);
            // This log runs outside the try, so an exception from it reaches the caller.
            await Log(receiptNumber, RequestEvent, receipt.receiptType, json);

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, baseInfo.BaseUrl.TrimEnd('/') + "/receipts");
                // A blank AuthToken means Basic auth with user:password in Base64; otherwise the
                // token is sent as Bearer.
                request.Headers.Authorization = string.IsNullOrWhiteSpace(baseInfo.AuthToken)
                    ? new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(baseInfo.User + ":" + baseInfo.Password)))
                    : new AuthenticationHeaderValue("Bearer", baseInfo.AuthToken);
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                using var response = await Client.SendAsync(request).ConfigureAwait(false);
                // StatusCode holds the enum name, such as "OK", not the number.
                var result = new HttpResponseModel
                {
                    Content = await response.Content.ReadAsStringAsync().ConfigureAwait(false),
                    StatusCode = response.StatusCode.ToString(),
                    IsSuccessStatusCode = response.IsSuccessStatusCode
                };
                await Log(receiptNumber, result.IsSuccessStatusCode ? ResponseEvent : ErrorEvent, result.StatusCode, result.Content);
                return result;
            }
            catch (Exception ex)
            {
                await Log(receiptNumber, ErrorEvent, "Exception", ex.Message);
                // StatusCode stays unset here; Content carries the exception message.
                return new HttpResponseModel { Content = ex.Message, IsSuccessStatusCode = false };
            }
        }

        private Task<int> Log(int receiptNumber, int eventTypeId, string name, string text)
        {
            // The text goes both into Description and as the second argument.
            return _addData.SwedenPosPlusLogAsync(new PosPlusLogModel
            {
                ReceiptNumber = receiptNumber,
                Name = name,
                Description = text,
                Sweden_PosPlusEventTypeId = eventTypeId
            }, text);
        }
    }
}
