/*
 * Provides helpers for a crawler: a one-second tick counter, URL parsing and host matching, a
 * network check, and gzip-compressed JSON storage. Most URL helpers return null or false on bad
 * input instead of throwing; UnescapeUrl rethrows as CrawlerLibException and IsSameUrl lets errors
 * through. WebHelper.IsSameUrl relies on UrlHelper for unescaping and stripping before comparing
 * hosts. TickTimer counts seconds itself and runs only after StopWithReset has been called.
 */
namespace Scanning
{
    using Misc.Helpers;
    using Misc.Legacy;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Timers;

    internal sealed class TickTimer : IDisposable
    {
        /// <summary>
        /// Counts whole elapsed ticks rather than reading a clock, so the reported time advances in
        /// steps of one second.
        /// </summary>
        private double _totalSeconds;
        private System.Timers.Timer _timer;
        private event Action<TimeSpan> Tick;
        public event Action<TimeSpan> Ticked
        {
            // A lock-free compare-and-swap loop: if another thread changed Tick between the read
            // and the swap, it retries with the fresh delegate so no handler is lost.
            add
            {
                Action<TimeSpan> action2;
                Action<TimeSpan> tick = Tick;
                do
                {
                    action2 = tick;
                    Action<TimeSpan> action3 = action2 + value;
                    tick = Interlocked.CompareExchange(ref Tick, action3, action2);
                }
                while (tick != action2);
            }
            // Same retry loop as add, removing the handler from whatever delegate is current.
            remove
            {
                Action<TimeSpan> action2;
                Action<TimeSpan> tick = Tick;
                do
                {
                    action2 = tick;
                    Action<TimeSpan> action3 = action2 - value;
                    tick = Interlocked.CompareExchange(ref Tick, action3, action2);
                }
                while (tick != action2);
            }
        }
        public TickTimer()
        {
            _timer = new System.Timers.Timer(1000d); // 1 sec
            _timer.Elapsed += Timer_Elapsed;
        }
        /// <summary>
        /// Runs on each timer interval, on a thread-pool thread. After three ticks the handlers
        /// receive a TimeSpan of 3 seconds.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _totalSeconds++;
            Tick?.Invoke(ElapsedTime());
        }
        /// <summary>
        /// Zeroes the count only when reset is true, then starts the timer, so the count can resume
        /// from its previous value.
        /// </summary>
        public void StopWithReset(bool reset = false)
        {
            if (reset) _totalSeconds = 0;
            _timer.Start();
        }
        public void Stop() => _timer.Stop();
        public TimeSpan ElapsedTime() => TimeSpan.FromSeconds(_totalSeconds);
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the timer and drops the reference; the class has no finalizer, so only the
        /// public Dispose calls this.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

    }

    internal static class UrlHelper
    {
        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool IsValidUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Uri.ToString yields the unescaped form, for example "%20" becomes a space. Any parsing
        /// failure is rethrown as CrawlerLibException carrying the call's arguments.
        /// </summary>
        public static string UnescapeUrl(string url, bool tryConvertKnownJsToHtml = true)
        {
            try
            {
                var result = new Uri(url).ToString();
                return tryConvertKnownJsToHtml ? StripPrefix(result) : result;
            }
            catch (Exception ex)
            {
                throw new CrawlerLibException($"{nameof(UrlHelper)}.{nameof(UnescapeUrl)}(\"{url}\", {tryConvertKnownJsToHtml}): {ex.ToShortString()}");
            }
        }
        /// <summary>
        /// Returns the input unchanged unless it equals the marker string, compared ignoring case.
        /// </summary>
        public static string StripPrefix(string response)
        {
            if (!string.Equals(response, "<!-- $$ JAVASCRIPT $$ -->", StringComparison.InvariantCultureIgnoreCase))
            {
                return response;
            }
            else
            {
                return response.Substring(0, 4);
            }
        }
    }

    internal static class WebHelper
    {
        /// <summary>
        /// Uses the system proxy when none is given and reports true if a stream to a fixed public
        /// address opens. Any exception, including proxy or network errors, gives false.
        /// </summary>
        public static bool CanDownload(IWebProxy proxy = null)
        {
            try
            {
                if (proxy == null)
                {
                    proxy = ProxyHelper.GetSystemProxy();
                }
                using (var client = new WebClient() { Proxy = proxy })
                {
                    using (var stream = client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        public static string NormalizeUrl(string taskUrl)
        {
            var uri = ParseUriOrNull(taskUrl);

            return uri == null ? null : uri.GetLeftPart(UriPartial.Query);
        }

        /// <summary>
        /// Blank strings and anything the Uri constructor rejects, such as relative paths, give
        /// null.
        /// </summary>
        public static Uri ParseUriOrNull(string taskUrl)
        {
            if (taskUrl.IsBlank())
            {
                return null;
            }

            try
            {
                return new Uri(taskUrl);
            }
            catch
            {
                return null;
            }

        }
        public static Uri CombineUri(string url, Uri fallbackBaseUri, Uri baseUri = null)
        {
            try
            {
                var newBaseUri = baseUri;
                if (baseUri == null) newBaseUri = fallbackBaseUri;
                return new Uri(newBaseUri, url);
            }
            catch
            {
                return null;
            }
        }
        public static bool IsHttpScheme(Uri crawlUrl)
        {
            // Beyond the scheme check, the address must rebuild into a parsable URI from its
            // scheme and authority alone.
            if (!((crawlUrl.Scheme == Uri.UriSchemeHttp) || (crawlUrl.Scheme == Uri.UriSchemeHttps))) return false;

            return ParseUriOrNull(crawlUrl.GetLeftPart(UriPartial.Authority)) != null;
        }
        public static bool IsSameUrl(string baseHost, string url, bool allowSubdomains)
        {
            // Unescaping can throw CrawlerLibException, and this method does not catch it.
            string urlHost = new Uri(UrlHelper.UnescapeUrl(url, true)).Host;
            string comparedBaseHost = UrlHelper.StripPrefix(baseHost);

            if (!allowSubdomains)
            {
                return string.Compare(urlHost, comparedBaseHost, StringComparison.InvariantCultureIgnoreCase) == 0;
            }

            // With subdomains allowed, the base host is accepted at the start of the url's host,
            // otherwise only as a separated suffix.
            var index = urlHost.IndexOf(comparedBaseHost, StringComparison.InvariantCultureIgnoreCase);
            // Index 0 means the URL's host starts with the base host, which is accepted outright.
            if (index == -1) return false;
            if (index == 0) return true;

            return urlHost.EndsWith("<separator>" + comparedBaseHost, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Cuts at the first "#": "page#top" becomes "page", and a URL without "#" is returned as
        /// is.
        /// </summary>
        public static string TrimAnchor(string url)
        {
            var anchorIndex = url.IndexOf("#", StringComparison.CurrentCultureIgnoreCase);

            if (anchorIndex != -1)
            {
                url = url.Substring(0, anchorIndex);
            }

            return url;
        }

        /// <summary>
        /// Builds a one-entry dictionary whose "Cookie" value is a fixed prefix plus the Base64 of
        /// the URL's unescaped user-info bytes. It returns null when the URL is null or has no user
        /// info.
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(Uri url)
        {
            if (url == null) return null;
            var userInfo = Uri.UnescapeDataString(url.UserInfo);
            if (userInfo.IsBlank()) return null;

            var result = new Dictionary<string, string>();
            result.Add("Cookie", "<prefix>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(userInfo)));

            return result;
        }
    }


    internal sealed class CompressedJsonStore
    {
        /// <summary>
        /// Serializes through JSON, then gzip, then the file. Nested usings dispose the writer
        /// first so compressed data is flushed before the file closes.
        /// </summary>
        protected void SaveCompressed(string fileName, object data)
        {
            using (var fileStream = File.Create(fileName))
            {
                using (var gzipStream = new GZipStream(fileStream, CompressionMode.Compress))
                {
                    using (var sw = new StreamWriter(gzipStream))
                    {
                        using (var writer = new global::Newtonsoft.Json.JsonTextWriter(sw))
                        {
                            CreateSerializer().Serialize(writer, data);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Any failure, such as a missing file, corrupt gzip or bad JSON, and a null result all
        /// yield a new T, so callers never get null.
        /// </summary>
        protected T LoadCompressed<T>(string fileName) where T : new()
        {
            try
            {
                using (var fileStream = File.OpenRead(fileName))
                {
                    using (var gzipStream = new GZipStream(fileStream, CompressionMode.Decompress))
                    {
                        using (var sw = new StreamReader(gzipStream))
                        {
                            using (var reader = new global::Newtonsoft.Json.JsonTextReader(sw))
                            {
                                var result = CreateSerializer().Deserialize<T>(reader);
                                if (result == null)
                                {
                                    return new T();
                                }
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return new T();
            }
        }

        /// <summary>
        /// Builds a new serializer on each call, passing its converter list through AddConverters.
        /// </summary>
        private Newtonsoft.Json.JsonSerializer CreateSerializer()
        {
            var serializer = new Newtonsoft.Json.JsonSerializer();
            AddConverters(serializer.Converters);
            return serializer;
        }
        protected void AddConverters(Newtonsoft.Json.JsonConverterCollection converters)
        {
        }
    }
}
