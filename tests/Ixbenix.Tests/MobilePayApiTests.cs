/*
 * Checks the mobile payment client against LocalHttpServer: fetching a token, creating a QR
 * payment, waiting on its state and capturing it. It also checks that a refused capture's status
 * code comes back unchanged.
 */
using System.Linq;
using System.Threading.Tasks;
using Ixbenix.Models.Mobilepay;
using Ixbenix.Models.Mobilepay.Request;
using Ixbenix.Services.MobilePay;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixbenix.Tests
{
    public class MobilePayApiTests
    {
        private static MobilePayBaseInfoModel Merchant(string url) => new MobilePayBaseInfoModel
        {
            BaseUrl = url, ClientId = "client", ClientSecret = "secret", SubscriptionKey = "sub", MerchantSerialNumber = "123456"
        };

        [Fact]
        public async Task AQrPaymentIsCreatedWaitedForAndCaptured()
        {
            var stateReads = 0;
            // Payment state reads answer CREATED the first time and AUTHORIZED from the second
            // read on; stateReads counts them.
            using var server = new LocalHttpServer(request => request.Path switch
            {
                "/accesstoken/get" => (200, @"{""access_token"":""tok"",""expires_in"":""3600""}"),
                "/epayment/v1/payments" => (201, @"{""redirectUrl"":""https://qr/x"",""reference"":""ref-1""}"),
                "/epayment/v1/payments/ref-1" => (200, ++stateReads < 2 ? @"{""state"":""CREATED""}" : @"{""state"":""AUTHORIZED""}"),
                _ => (200, "{}")
            });
            var api = new MobilePayApi(Merchant(server.Url));
            var payment = new MP_PaymentRequestModel(new Amount("DKK", 12550), new PaymentMethod("WALLET"), "ref-1", "https://shop/back", "QR", new QrConfig("IMAGE/SVG+XML", 1024));

            Assert.Equal("https://qr/x", (await api.PostPaymentQRAsync("key-1", payment)).redirectUrl);
            // AUTHORIZED only comes on the second read, so the client reads again after CREATED.
            Assert.Equal("AUTHORIZED", (await api.GetPaymentStatusAsync("ref-1")).state);
            // Capture returns the HTTP status code.
            Assert.Equal(200, await api.PostPaymentCaptureAsync("key-2", "ref-1", new MP_PaymentRequestModel(new Amount("DKK", 12550))));

            // One token request serves all three calls, so the token is kept.
            Assert.Single(server.Requests, r => r.Path == "/accesstoken/get");
            var create = server.Requests.Single(r => r.Path == "/epayment/v1/payments");
            // The headers carry the bearer token, the idempotency key given as the first argument,
            // and the subscription key and merchant serial number from the settings.
            Assert.Equal(("Bearer tok", "key-1", "sub", "123456"), (create.Headers["Authorization"], create.Headers["Idempotency-Key"], create.Headers["Ocp-Apim-Subscription-Key"], create.Headers["Merchant-Serial-Number"]));
            var body = JObject.Parse(create.Body);
            Assert.Equal((12550, "DKK", "WALLET", "QR", "ref-1"), ((int)body["amount"]["value"], (string)body["amount"]["currency"], (string)body["paymentMethod"]["type"], (string)body["userFlow"], (string)body["reference"]));
            // Exactly two reads: the client stops reading at AUTHORIZED.
            Assert.Equal(2, stateReads);
            var capture = JObject.Parse(server.Requests.Single(r => r.Path == "/epayment/v1/payments/ref-1/capture").Body);
            // The capture body carries the amount as modificationAmount.
            Assert.Equal(12550, (int)capture["modificationAmount"]["value"]);
        }

        [Fact]
        public async Task ARefusedCaptureIsNotTakenForPaid()
        {
            using var server = new LocalHttpServer(request => request.Path == "/accesstoken/get"
                ? (200, @"{""access_token"":""tok"",""expires_in"":""3600""}")
                : (400, @"{""title"":""Capture failed""}"));

            // A 400 from the capture is passed back as 400, so it is not taken as success.
            Assert.Equal(400, await new MobilePayApi(Merchant(server.Url)).PostPaymentCaptureAsync("key", "ref-1", new MP_PaymentRequestModel(new Amount("DKK", 100))));
        }
    }
}
