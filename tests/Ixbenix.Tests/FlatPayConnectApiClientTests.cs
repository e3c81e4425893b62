/*
 * Checks the card-terminal client against LocalHttpServer: how an approved answer is read, the
 * request the client posts, and what a declined answer and a failed answer become.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Ixbenix.FlatPayApi;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixbenix.Tests
{
    public class FlatPayConnectApiClientTests
    {
        private static readonly FlatPayModel Terminal = new FlatPayModel { Tid = "4711", GuId = "a1b2" };

        [Fact]
        public async Task APaymentGoesToThisTillsTerminalAndItsAnswerIsRead()
        {
            using var server = new LocalHttpServer(_ => (200, @"{""TransApproved"":true,""CardScheme"":""Dankort"",""Uti"":""U-9"",""CardholderReceipt"":[""DANKORT"",""125,50""]}"));
            var client = new FlatPayConnectApiClient(server.Url, Terminal, "shop", "secret");

            var answer = await client.PostTransactionAsync(new FlatPayConnectTransactionRequestModel { amount = 12550, transactionType = "SALE", reference = "r1" });

            Assert.True(answer.TransApproved);
            Assert.Equal(("Dankort", "U-9"), (answer.CardScheme, answer.Uti));
            Assert.Equal(new[] { "DANKORT", "125,50" }, answer.CardholderReceipt);
            var request = Assert.Single(server.Requests);
            Assert.Equal(("POST", "/transactionlistener"), (request.Method, request.Path));
            // Basic authentication: user and password joined by a colon, UTF-8 encoded, then
            // Base64.
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("shop:secret")), request.Headers["Authorization"]);
            var body = JObject.Parse(request.Body);
            // The terminal id and guid come from the model; the amount and transaction type come
            // from the request.
            Assert.Equal((4711, "a1b2", 12550, "SALE"), ((int)body["terminalId"], (string)body["guid"], (int)body["amount"], (string)body["transactionType"]));
        }

        [Fact]
        public async Task ADeclinedOrFailedPaymentIsNotApproved()
        {
            using var declining = new LocalHttpServer(_ => (200, @"{""TransApproved"":false}"));
            // A declined answer still parses, with TransApproved false.
            Assert.False((await new FlatPayConnectApiClient(declining.Url, Terminal, "", "").PostTransactionAsync(new FlatPayConnectTransactionRequestModel())).TransApproved);

            using var failing = new LocalHttpServer(_ => (500, "terminal busy"));
            // A non-success status gives null instead of an answer, so the caller sees null rather
            // than a declined payment.
            Assert.Null(await new FlatPayConnectApiClient(failing.Url, Terminal, "", "").PostTransactionAsync(new FlatPayConnectTransactionRequestModel()));
        }
    }
}
