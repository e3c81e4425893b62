using Ixbenix.Enums;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Ixbenix.FlatPayApi
{
    /// <summary>
    /// Client of the FlatPay Connect service, which runs a payment on this computer's FlatPay
    /// terminal (GlobalInfo.FlatPay) and answers when the customer has paid or declined. The
    /// service's address is the FlatPayBaseUrl setting; the FlatPay portal user signs the calls.
    /// </summary>
    public class FlatPayConnectApiClient
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromMinutes(3) };
        private readonly string _baseUrl;
        private readonly FlatPayModel _flatPay;
        private readonly string _userName;
        private readonly string _password;

        public FlatPayConnectApiClient() : this(ConfigurationManager.AppSettings["FlatPayBaseUrl"], GlobalInfo.FlatPay, GlobalInfo.FlatPayPortalUserName, GlobalInfo.FlatPayPortalPassword)
        {
        }

        public FlatPayConnectApiClient(string baseUrl, FlatPayModel flatPay, string userName, string password)
        {
            _baseUrl = baseUrl;
            _flatPay = flatPay;
            _userName = userName;
            _password = password;
        }

        /// <summary>
        /// Runs the transaction on the terminal; null when the service cannot be reached or
        /// answers with an error.
        /// </summary>
        public async Task<FlatPayConnectTransactionResponseModel> PostTransactionAsync(FlatPayConnectTransactionRequestModel request)
        {
            var endPoint = SupportedFlatPayEndPoints.transactionlistener.ToString();
            try
            {
                request.terminalId = _flatPay.Tid.ReturnIntFromText();
                request.guid = _flatPay.GuId;
                using var message = new HttpRequestMessage(HttpMethod.Post, _baseUrl.TrimEnd('/') + "/" + endPoint)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json")
                };
                message.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(_userName + ":" + _password)));
                using var response = await Client.SendAsync(message).ConfigureAwait(false);
                var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException($"{(int)response.StatusCode} {content}");
                return JsonConvert.DeserializeObject<FlatPayConnectTransactionResponseModel>(content);
            }
            catch (Exception ex)
            {
                LogFile.Write("FlatPay " + endPoint, ex);
                return null;
            }
        }
    }
}
