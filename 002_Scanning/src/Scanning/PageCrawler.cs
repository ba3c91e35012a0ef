/*
 * Seeds the crawl from search-engine results for the seed's host. A background thread requests
 * result pages of 100 entries, queues each page's links that belong to the site, and signals the
 * dispatcher, which waits for the first batch or for the thread to end. Redirects are followed
 * through a response header, and a non-OK page may lead to a captcha the user answers in a dialog.
 * Cookies from every request go into one container shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Shell;
using HtmlAgilityPack;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;
using VelneRio.Models.Settings;
using static System.Web.HttpUtility;

namespace Scanning
{
	internal sealed partial class PageCrawler : DelegatingScanQueue
	{
		/// <summary>
		/// Entries per result page, and the step by which _start advances after each page.
		/// </summary>
		private const int Number = 100;
		private readonly ExportModule _dialogs;
		private readonly IPlainTextExtractor _htmlToTextService;
		private readonly IStatusCodeTextProvider _httpStatusCodeService;
		private readonly Regex _spaceRegex;
		private int _start;
		private Thread _additionThread;

		public PageCrawler(ISettingsProvider settingsProvider, ICrawlQueue crawlQueue, ICrawlingStorage crawlingStorage,
			IHtmlParser htmlParser, IScanItemAdder scanItemAdder, IWebClient webClient, ExportModule dialogs, IPlainTextExtractor htmlToTextService, IStatusCodeTextProvider httpStatusCodeService)
			: base(settingsProvider, crawlQueue, crawlingStorage, htmlParser, scanItemAdder, webClient)
		{
			_dialogs = dialogs;
			_htmlToTextService = htmlToTextService;
			_spaceRegex = new Regex(@"\s+", RegexOptions.Compiled);
			_httpStatusCodeService = httpStatusCodeService;
		}

		protected override void StartDispatch()
		{
			HtmlParser.Initialize(null);
			_additionThread = new Thread(AdditionMethod) { IsBackground = true };
			// The count is raised before the thread starts; the matching decrement is in
			// AdditionMethod's finally block.
			Interlocked.Increment(ref BusyWorkers);
			_additionThread.Start();
			// Blocks until the addition thread queues its first batch or finishes, so dispatch
			// begins with seeds queued or with the walk already over.
			AutoReset.WaitOne();
			base.StartDispatch();
		}

		protected override int GetAdditionThreads() => _additionThread != null ? 1 : 0;

		private Uri BuildNextUrl(string queryValue, int start, int num, Uri sourceUrl = null)
		{
			if (sourceUrl == null)
			{
				// First page: for host example.com, start 0 and num 100, this gives
				// SearchUrl?q=site:example.com&start=0&num=100.
				return new Uri($"{RuntimeSettings.SearchUrl}?q=site:{queryValue}&start={start}&num={num}");
			}
			// Later pages keep the previous URL's query, which may come from a redirect or a
			// captcha form, and replace only start and num; queryValue is ignored here.
			var queryString = ParseQueryString(sourceUrl.Query);
			queryString["start"] = start.ToString();
			queryString["num"] = num.ToString();
			var builder = new UriBuilder(sourceUrl) { Query = queryString.ToString() };
			return builder.Uri;
		}

		private void HandleCurrentUrl(ref Uri url, HttpWebRequest request, HttpWebResponse response, out bool noLocation)
		{
			noLocation = false;
			// The body is read and discarded. The target comes from a header resolved against the
			// response URI, and a null result makes the caller end the walk.
			GetDocumentNode(response);
			var responseUrl = WebHelper.CombineUri(response.Headers[StringTable.Get(65375)], response.ResponseUri, null);
			if (responseUrl == null)
			{
				noLocation = true;
				return;
			}
			url = responseUrl;
		}

		private void HandleNextUrl(ref Uri url, HttpWebRequest request, HttpWebResponse response, out bool continueInternal, out bool exit)
		{
			// These defaults mean stop: the caller carries on only when continueInternal is
			// cleared and exit stays false.
			continueInternal = true;
			exit = false;
			HtmlNode zwNode = GetDocumentNode(response).SelectSingleNode("zw");
			if (zwNode == null) return;
			HtmlNode divsNode = zwNode.SelectSingleNode("rso");
			HtmlNode formNode = zwNode.SelectSingleNode(StringTable.Get(63952));
			// Script elements become name/value pairs keyed by a trimmed attribute. Blank keys are
			// skipped, and a repeated key keeps only its first value.
			var eventDictionary = zwNode
				.Descendants("script")
				.Select(x => new KeyValuePair<string, string>(
					x.GetAttributeValue(StringTable.Get(63928), null)?.Trim(),
					HtmlDecode(x.GetAttributeValue(StringTable.Get(65337), null))))
				.Where(x => !string.IsNullOrWhiteSpace(x.Key))
				.GroupBy(x => x.Key)
				.ToDictionary(x => x.Key, x => x.First().Value);
			if (divsNode == null || formNode == null || eventDictionary.Count == 0)
				return;
			var nextUrlAttributeValue = HtmlDecode(divsNode.GetAttributeValue("eventArg", null));
			if (string.IsNullOrWhiteSpace(nextUrlAttributeValue))
				return;
			var nextUri = WebHelper.CombineUri(nextUrlAttributeValue, response.ResponseUri, null);
			if (nextUri == null)
				return;
			var r = WebClient.GetWebResponse(WebClient.CreateWebRequest(nextUri, _cookies));
			if (r == null || r.StatusCode != HttpStatusCode.OK)
				return;
			var bytes = WebClient.GetResponseBytes(r);
			SetTaskbarState(TaskbarItemProgressState.Error);
			CaptchaResult result = _dialogs.ShowCaptchaDialog(bytes);
			continueInternal = false;
			SetTaskbarState(TaskbarItemProgressState.Normal);
			// After the dialog, continueInternal is false. A confirmed result ends the walk
			// through exit. A cancelled dialog or a blank form address leaves url unchanged, so
			// the caller requests it again.
			if (result.Confirmed)
			{
				exit = true;
				return;
			}
			if (result.DialogResult != true)
				return;
			// The answer is stored under q, and all pairs are joined as key=encoded value with &.
			// For example, q=abc and k=1 give q=abc&k=1, in the dictionary's enumeration order.
			eventDictionary["q"] = result.Text;
			string continueUrl = string.Empty;
			foreach (var pair in eventDictionary)
			{
				if (!string.IsNullOrWhiteSpace(continueUrl))
					continueUrl = string.Concat(continueUrl, "&");
				continueUrl = string.Concat(continueUrl, pair.Key, "=", UrlEncode(pair.Value));
			}
			var continueUrlString = HtmlDecode(formNode.GetAttributeValue(StringTable.Get(63921), null));
			if (string.IsNullOrWhiteSpace(continueUrlString))
			{
				return;
			}
			var url2 = WebHelper.CombineUri(continueUrlString, response.ResponseUri, null);
			if (url2 == null)
			{
				// An unresolvable form address stops the walk.
				continueInternal = true;
				return;
			}
			var builder = new UriBuilder(url2) { Query = continueUrl };
			url = builder.Uri;
		}

		private HtmlNode GetDocumentNode(HttpWebResponse response)
		{
			string html = string.Empty;
			// Read failures are swallowed, so an unreadable body yields an empty document instead
			// of an exception.
			try
			{
				html = WebClient.GetString(response);
			}
			catch (Exception)
			{
			}
			var document = new HtmlDocument();
			document.LoadHtml(html ?? string.Empty);
			return document.DocumentNode;
		}

		private string ParseHtml(HtmlNode node)
		{
			return ParseString(_htmlToTextService.GetPlainText(node));
		}

		private string ParseString(string s)
		{
			// Collapses whitespace runs to one space and trims, so "  a \n b " becomes "a b"; null
			// or blank input is returned as is.
			if (!string.IsNullOrWhiteSpace(s))
			s = _spaceRegex.Replace(s, " ").Trim();
			return s;
		}

		/// <summary>
		/// Pages through the search results for the seed's host: each result page's links to the
		/// site are queued, a redirect is followed, and a captcha page is shown to the user. The
		/// walk ends on a page with no link to the site, on a failed request or on pause.
		/// </summary>
		private void AdditionMethod()
		{
			try
			{
				_start = 0;
				var url = BuildNextUrl(Seed.Host, _start, Number);
				while (!Paused)
				{
					var request = WebClient.CreateWebRequest(url, _cookies);
					using (var response = WebClient.GetWebResponse(request))
					{
						if (response == null)
							return;
						var statusCode = (int)response.StatusCode;
						// A 3xx response swaps in the redirect target and loops without advancing
						// _start.
						if (statusCode >= 300 && statusCode < 400)
						{
							HandleCurrentUrl(ref url, request, response, out bool noLocation);
							if (noLocation)
								return;
							continue;
						}
						if (response.StatusCode != HttpStatusCode.OK)
						{
							HandleNextUrl(ref url, request, response, out bool continueInternal, out bool exit);
							if (exit || continueInternal)
								return;
							continue;
						}
						// Each href is decoded, resolved against the response URI, kept only when
						// it matches the seed's host, and deduplicated.
						var urls = GetDocumentNode(response).Descendants("a")
							.Select(node => new AnchorLink(LinkType.Link)
							{
								URL = WebHelper.CombineUri(HtmlDecode(node.GetAttributeValue("href", string.Empty)), response.ResponseUri)?.ToString(),
								Anchor = ParseHtml(node)
							})
							.Where(link => link.URL != null && ContainsInternal(link))
							.Select(link => link.URL)
							.Distinct()
							.ToArray();
						// A page with no matching link is taken as the end of the results.
						if (urls.Length == 0)
							return;
						Queue.Enqueue(urls);
						AutoReset.Set();
						_start += Number;
						// Next page: start goes 0, 100, 200 and so on, while the other query
						// values carry over.
						url = BuildNextUrl(Seed.Host, _start, Number, url);
					}
				}
			}
			finally
			{
				// This runs on every exit path, so the worker count drops and a waiting
				// StartDispatch is released even after an exception.
				Interlocked.Decrement(ref BusyWorkers);
				AutoReset.Set();
			}
		}

		/// <summary>
		/// The container is static, so every PageCrawler instance and every request of the walk
		/// share its cookies.
		/// </summary>
		private static readonly CookieContainer _cookies = new CookieContainer();

		private bool ContainsInternal(AnchorLink link) 
			=> WebHelper.IsSameUrl(Seed.Host, link.URL, Settings.Scan.IncludeSubDomains);
	}
}
