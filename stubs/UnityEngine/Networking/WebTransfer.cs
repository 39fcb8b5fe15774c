// Stand-in for the transport under Unity's web classes: real HTTP with HttpClient off the main thread, honouring Settings.Redirect and Settings.Online.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    internal sealed class WebResult
    {
        public long Code;
        public byte[] Data = new byte[0];
        public string Error;
    }

    internal static class WebTransfer
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

        /// <summary>The address actually contacted: with Redirect set, its scheme/host/port and the original path and query.</summary>
        internal static Uri Target(Uri original, out string forwardedHost)
        {
            forwardedHost = null;
            string redirect = Player.Settings.Redirect;
            if (string.IsNullOrEmpty(redirect)) return original;
            var r = new Uri(redirect);
            forwardedHost = original.Authority;
            return new UriBuilder(original) { Scheme = r.Scheme, Host = r.Host, Port = r.Port }.Uri;
        }

        /// <summary>Starts the request; offline it fails at once without sending.</summary>
        internal static Task<WebResult> Start(string method, string url, byte[] body)
        {
            if (!Player.Settings.Online)
                return Task.FromResult(new WebResult { Error = "Cannot resolve destination host" });
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return Task.FromResult(new WebResult { Error = "Malformed URL" });
            return Task.Run(() => Send(method, uri, body));
        }

        static async Task<WebResult> Send(string method, Uri uri, byte[] body)
        {
            var result = new WebResult();
            try
            {
                var req = new HttpRequestMessage(new HttpMethod(method), Target(uri, out string fwd));
                if (fwd != null) req.Headers.TryAddWithoutValidation("X-Forwarded-Host", fwd);
                if (body != null)
                {
                    req.Content = new ByteArrayContent(body);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                // Every transfer here is cancelled after 60 seconds with "Request timeout". A
                // UnityWebRequest has no timeout unless its timeout property is set.
                using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                using var resp = await s_Client.SendAsync(req, cts.Token).ConfigureAwait(false);
                result.Code = (long)resp.StatusCode;
                result.Data = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                if (result.Code >= 400) result.Error = string.Format("HTTP/1.1 {0} {1}", result.Code, resp.ReasonPhrase);
            }
            catch (OperationCanceledException) { result.Error = "Request timeout"; }
            catch (HttpRequestException e)
            {
                var se = e.InnerException as SocketException;
                result.Error = se != null && (se.SocketErrorCode == SocketError.HostNotFound || se.SocketErrorCode == SocketError.TryAgain || se.SocketErrorCode == SocketError.NoData)
                    ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (Exception e) { result.Error = e.Message; }
            return result;
        }

        /// <summary>Form url-encoding as a browser does it (space as '+').</summary>
        internal static string Encode(string s) => WebUtility.UrlEncode(s ?? string.Empty);
    }
}
