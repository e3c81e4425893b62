/*
 * Tests the VexelPay client against a LocalHttpServer that records each request and replies based
 * on the HTTP method. One test starts a transaction and reads its status, checking both the parsed
 * replies and what was sent; the other checks that an error reply gives empty results rather than
 * an exception.
 */
using System.Linq;
using System.Threading.Tasks;
using Ixbenix.Models.VexelPay;
using Ixbenix.Services.VexelPay;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixbenix.Tests
{
    public class VexelPayApiTests
    {
        [Fact]
        public async Task ATransactionIsStartedOnThisTerminalAndItsStatusesRead()
        {
            // POST replies carry only the uti, and any other request gets a status body whose two
            // statuses GetStatusesList must return in order.
            using var server = new LocalHttpServer(request => request.Method == "POST"
                ? (200, @"{""uti"":""U-77""}")
                : (200, @"{""CardScheme"":""VISA"",""CardholderReceipt"":[""VISA""],""statuses"":[{""statusValue"":1,""statusDescription"":""Insert card""},{""statusValue"":2,""statusDescription"":""Approved""}]}"));
            var api = new VexelPayApi(new VexelPayModel { BaseUrl = server.Url, Tid = "T1", AuthToken = "tok" });

            var started = await api.PostTransactionAsync(new VexelPayTransactionRequestModel { amountTrans = 12550, transType = "SALE", reference = "r-1" });
            var status = await api.GetTransactionAsync(started.uti);

            Assert.Equal("U-77", started.uti);
            Assert.Equal("VISA", status.CardScheme);
            Assert.NotNull(status.CardholderReceipt);
            Assert.Equal(new[] { 1, 2 }, status.GetStatusesList().Select(x => x.statusValue));
            var start = server.Requests[0];
            // The start request goes to /transactions with AuthToken as a bearer token, and its
            // JSON body takes tid from the model's Tid, not from the request.
            Assert.Equal(("/transactions", "Bearer tok"), (start.Path, start.Headers["Authorization"]));
            var body = JObject.Parse(start.Body);
            Assert.Equal(("T1", 12550, "SALE", "r-1"), ((string)body["tid"], (int)body["amountTrans"], (string)body["transType"], (string)body["reference"]));
            Assert.Equal("/transactions/U-77", server.Requests[1].Path);
        }

        [Fact]
        public async Task ARefusedTransactionGivesNoIdAndNoStatuses()
        {
            // Every request gets 503, so both calls must return objects with no uti and an empty
            // status list.
            using var server = new LocalHttpServer(_ => (503, "terminal offline"));
            var api = new VexelPayApi(new VexelPayModel { BaseUrl = server.Url });

            Assert.Null((await api.PostTransactionAsync(new VexelPayTransactionRequestModel())).uti);
            Assert.Empty((await api.GetTransactionAsync("U-1")).GetStatusesList());
        }
    }
}
