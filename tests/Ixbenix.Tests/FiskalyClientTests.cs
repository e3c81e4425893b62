/*
 * Runs the signing-service client against LocalHttpServer and checks the requests it sends: one
 * authentication, then a PUT that starts a transaction and one that finishes it. The finishing
 * receipt carries amounts summed per VAT rate and per payment type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixbenix.Fiskaly;
using Ixbenix.Models;
using Ixbenix.Models.Fiskaly;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixbenix.Tests
{
    public class FiskalyClientTests
    {
        /// <summary>
        /// Tax id 1 is 19 percent and id 2 is 7 percent; sale lines name their tax by id.
        /// </summary>
        private static readonly List<TaxModel> Taxes = new List<TaxModel> { new TaxModel { Id = 1, Percent = 19 }, new TaxModel { Id = 2, Percent = 7 } };

        private static FiskalyClient Client(string url) => new FiskalyClient(
            new FiskalySettingModel { BaseUrl = url, API_KEY = "key", API_SECRET = "secret", Tss_Id = "tss-1", ClientId = "client-1" }, 3, Taxes);

        [Fact]
        public async Task ASaleIsSignedFromStartToFinishWithItsAmountsPerVatRateAndPayment()
        {
            // /auth answers with a token, and every other path answers with an active state and QR
            // data.
            using var server = new LocalHttpServer(request => request.Path == "/auth"
                ? (200, @"{""access_token"":""tok"",""access_token_expires_at"":4102444800}")
                : (200, @"{""state"":""ACTIVE"",""qr_code_data"":""V0;qr""}"));
            var client = Client(server.Url);
            var lines = new List<SaleLineModel>
            {
                new SaleLineModel { TaxId = 1, TotalPriceWithTax = 119m },
                new SaleLineModel { TaxId = 2, TotalPriceWithTax = 10.70m },
                new SaleLineModel { TaxId = 1, TotalPriceWithTax = 11.90m }
            };

            var transactionId = await client.StartTransactionAsync(ProcessDataStandardV1ReceiptReceipt_type.RECEIPT);
            var errors = await client.EndTransactionAsync(lines, 100m, 41.60m, TxState.FINISHED, ProcessDataStandardV1ReceiptReceipt_type.RECEIPT, false, transactionId);

            Assert.Equal("", errors);
            // Only one /auth request across both calls, so the token is kept and reused.
            Assert.Single(server.Requests, r => r.Path == "/auth");
            var start = server.Requests[1];
            // Requests are in arrival order: [0] is the auth, [1] the start at revision 1, and [2]
            // the finish at revision 2 on the same transaction id.
            Assert.Equal(("PUT", $"/tss/tss-1/tx/{transactionId}?tx_revision=1", "Bearer tok"), (start.Method, start.Path, start.Headers["Authorization"]));
            Assert.Equal(("ACTIVE", "client-1"), ((string)JObject.Parse(start.Body)["state"], (string)JObject.Parse(start.Body)["client_id"]));
            var finish = server.Requests[2];
            Assert.Equal($"/tss/tss-1/tx/{transactionId}?tx_revision=2", finish.Path);
            var body = JObject.Parse(finish.Body);
            Assert.Equal("FINISHED", (string)body["state"]);
            var receipt = body["schema"]["standard_v1"]["receipt"];
            Assert.Equal("RECEIPT", (string)receipt["receipt_type"]);
            Assert.Equal(new[] { "NORMAL=130.90", "REDUCED_1=10.70" }, receipt["amounts_per_vat_rate"].Select(x => $"{x["vat_rate"]}={x["amount"]}"));
            Assert.Equal(new[] { "CASH=100.00", "NON_CASH=41.60" }, receipt["amounts_per_payment_type"].Select(x => $"{x["payment_type"]}={x["amount"]}"));
        }

        [Fact]
        public async Task ARefusedSigningGivesItsError()
        {
            using var server = new LocalHttpServer(request => request.Path == "/auth"
                ? (200, @"{""access_token"":""tok"",""access_token_expires_at"":4102444800}")
                : (409, @"{""message"":""transaction is not active""}"));
            var lines = new List<SaleLineModel> { new SaleLineModel { TaxId = 1, TotalPriceWithTax = 50m } };

            // A refused start gives an empty transaction id.
            Assert.Equal("", await Client(server.Url).StartTransactionAsync(ProcessDataStandardV1ReceiptReceipt_type.RECEIPT));
            // A new client authenticates again. With the sixth argument true, the end request goes
            // to the transaction path with no tx_revision query, and the server's message comes
            // back in the errors.
            var errors = await Client(server.Url).EndTransactionAsync(lines, 50m, 0m, TxState.CANCELLED, ProcessDataStandardV1ReceiptReceipt_type.CANCELLATION, true, "tx-old");

            Assert.Contains("transaction is not active", errors);
            Assert.Equal("/tss/tss-1/tx/tx-old", server.Requests.Last().Path);
        }
    }
}
