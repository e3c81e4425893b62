/*
 * Serves HTTP on a free loopback port so client tests can see what a client sends. The constructor
 * starts a background loop that records each request in Requests, in arrival order, before asking
 * the handler for a status and a JSON body. Dispose closes the listener, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Ixbenix.Tests
{
    /// <summary>
    /// A web service on 127.0.0.1 for the clients' tests: answers each request with what the
    /// test's handler returns and keeps the requests it got.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        /// <summary>
        /// A snapshot of one received request: method, path with query, headers and body.
        /// </summary>
        public class Request
        {
            public Request(string method, string path, WebHeaderCollection headers, string body)
            {
                (Method, Path, Headers, Body) = (method, path, headers, body);
            }

            public string Method { get; }
            public string Path { get; }
            public WebHeaderCollection Headers { get; }
            public string Body { get; }
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<Request, (int Status, string Body)> _handler;

        public LocalHttpServer(Func<Request, (int Status, string Body)> handler)
        {
            _handler = handler;
            // Binding a TcpListener to port 0 lets the system choose a free port; it is released
            // so HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // Not awaited: this loop serves requests one at a time for as long as the listener is
            // open.
            Task.Run(Serve);
        }

        public string Url { get; }
        public List<Request> Requests { get; } = new List<Request>();

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Once Dispose closes the listener this throws, and the loop ends quietly.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                // The whole body is read before the handler runs, so tests can assert on it
                // afterwards.
                var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                // Uses PathAndQuery, so tests compare the query string as part of Path.
                var request = new Request(context.Request.HttpMethod, context.Request.Url.PathAndQuery, (WebHeaderCollection)context.Request.Headers, body);
                lock (Requests)
                    Requests.Add(request);
                var (status, answer) = _handler(request);
                context.Response.StatusCode = status;
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
