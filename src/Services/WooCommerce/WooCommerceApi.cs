using Ixbenix.Helper;
using Ixbenix.Repository;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Timers;

namespace Ixbenix.Services.WooCommerce
{
    /// <summary>
    /// What the web-shop workers share: the WooCommerce REST calls (version 3) with the shop's key
    /// and secret, the FTP upload of pictures, and a timer that runs one pass every
    /// WpApiRunsInSeconds. A failed pass is written to the log and the next one runs as usual.
    /// Create the workers on the UI thread.
    /// </summary>
    public abstract class WooCommerceApi
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        protected readonly GetData _getData = new GetData();
        protected readonly UpdateData _updateData = new UpdateData();
        private readonly Action<string, Exception> _writeLog = new GlobalFunctions().WriteLog;
        private Timer _timer;

        protected void StartWorker(string name, Func<Task> pass)
        {
            _timer = new Timer(Math.Max(GlobalInfo.WordPressInfo.WpApiRunsInSeconds, 1) * 1000) { AutoReset = false };
            _timer.Elapsed += async (sender, e) =>
            {
                try
                {
                    await pass().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _writeLog(name, ex);
                }
                _timer.Start();
            };
            _timer.Start();
        }

        /// <summary>
        /// Calls the shop's REST API at a path below WcApiBaseUrl and returns its JSON answer.
        /// </summary>
        protected async Task<JToken> SendAsync(HttpMethod method, string path, object body = null)
        {
            var info = GlobalInfo.WordPressInfo;
            using var request = new HttpRequestMessage(method, info.WcApiBaseUrl.TrimEnd('/') + "/" + path);
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(info.WcApiKey + ":" + info.WcApiSecret)));
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{method} {path}: {(int)response.StatusCode} {content}");
            return JToken.Parse(content);
        }

        /// <summary>
        /// Puts a picture in the shop's FTP image folder and returns its web address.
        /// </summary>
        protected async Task<string> UploadImageAsync(string fileName, byte[] image)
        {
            var info = GlobalInfo.WordPressInfo;
            fileName = Uri.EscapeDataString(Path.GetFileName(fileName));
            var request = (FtpWebRequest)WebRequest.Create(info.FTPImageUrl.TrimEnd('/') + "/" + fileName);
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.Credentials = new NetworkCredential(info.FtpUsername, info.FtpPassword);
            using (var stream = await request.GetRequestStreamAsync().ConfigureAwait(false))
            {
                await stream.WriteAsync(image, 0, image.Length).ConfigureAwait(false);
            }
            using (await request.GetResponseAsync().ConfigureAwait(false))
            {
            }
            return info.HttpImageUrl.TrimEnd('/') + "/" + fileName;
        }
    }
}
