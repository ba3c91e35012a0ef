/*
 * A view model for a dialog that fetches one URL and shows the page source next to general
 * details, response and request headers, query string parameters and the redirect chain. A request
 * from Start or SendRequestCommand goes through SendRequest, which validates the URL and prepares
 * _webService, and then ViewPageSourceLoadingStarted, which clears old results and starts a thread
 * running StartLoadingStep. That thread fetches the page and resolves the host, builds plain line
 * lists, then passes them to RunOnUiThread, where the FlowDocuments and counts are set and
 * UrlLoaded is raised. CancelRequest and Save abort that thread, and the _loading flag keeps a
 * second load from starting while one runs. Several backing fields are static, so the URL and the
 * section expand states are shared by all instances.
 */
using System.Windows.Documents;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Windows.Input;
using System.Windows.Media;
using VelneRio.Models.Scan;
using VelneRio.Properties;
using VelneRio.Models.Types;

namespace Scanning {
    /// <summary>
    /// Содержит свойства и методы для работы с представлением исходного кода страницы
    /// </summary>
    internal sealed class PageSourceViewModel : DialogViewModel {
        /// <summary>
        /// Gets its query parameters and view-source setup in SendRequest before the loading thread
        /// calls GetCrawlingModel on it.
        /// </summary>
        private readonly IWebClient _webService;

        /// <summary>
        /// Flag mask passed to GetCrawlingModel and checked with HasFlag after loading. A result
        /// whose Type has bits outside this mask gets the "type is not supported" message.
        /// </summary>
        private const PageType _stringTypes = PageType.HTML | PageType.PlainText | PageType.Javascript | PageType.CSS | PageType.XML | PageType.GZIP;

        private readonly IStatusCodeTextProvider _httpStatusCodeService;
        private readonly IPageTypeTextProvider _pageTypeService;
        /// <summary>
        /// The thread running StartLoadingStep, or null when none runs. StartLoadingStep's finally
        /// block clears it, and so do CancelRequest and Save after aborting it.
        /// </summary>
        private Thread _loadingThread;
        /// <summary>
        /// Set by SendRequest only after the loading guard passes, so a running load never sees it
        /// change. StartLoadingStep reads it for the Link and for the DNS host.
        /// </summary>
        private Uri _requestURL;

        /// <summary>
        /// Raised on the UI thread after all result properties are set, with the type of the loaded
        /// page.
        /// </summary>
        public event Action<PageType> UrlLoaded;

        /// <summary>
        /// Raised at the end of every ClearLoadedData, which runs on cancel and before each new
        /// load.
        /// </summary>
        public event Action ClearRequestData;

        #region Parameters
        #region - - - - - Proxy - - - - -
        /// <summary>
        /// Использовать ли прокси
        /// </summary>
        public bool ProxyIsEnabled { get; private set; }
        /// <summary>
        /// Получает адрес хоста прокси
        /// </summary>
        public string ProxyHost { get; private set; }
        #endregion
        #region - - - - - CommandParameters - - - - -
        /// <summary>
        /// Получает команду отправляющую запрос
        /// </summary>
        public ICommand SendRequestCommand { get; private set; }
        /// <summary>
        /// Отменяет запрос
        /// </summary>
        public ICommand CancelRequestCommand { get; private set; }
        #endregion
        #endregion
        /// <summary>
        /// Builds the commands and reads the proxy settings. No request is sent until Start or
        /// SendRequestCommand runs.
        /// </summary>
        public PageSourceViewModel(IWebClient webService, IStatusCodeTextProvider httpStatusCodeService, IPageTypeTextProvider pageTypeService) {
            _webService = webService;
            _httpStatusCodeService = httpStatusCodeService;
            _pageTypeService = pageTypeService;
            // Proxy settings are read once here. Later changes to the settings do not reach an
            // instance that already exists.
            ProxyIsEnabled = RoamingSettings.UseProxy;
            // ProxyHost stays null unless a proxy with an address is configured. Host "proxy" and
            // port 3128 give "proxy:3128".
            var webProxy = RoamingSettings.WebProxy;
            if (webProxy != null && webProxy.Address != null) {
                ProxyHost = $"{webProxy.Address.Host}:{webProxy.Address.Port}";
            }
            // Send is available while HasURL is true, and Cancel only while Loading is true.
            SendRequestCommand = new RelayCommand(SendRequest, SendRequestCanExecute);
            CancelRequestCommand = new RelayCommand(CancelRequest, CancelRequestCanExecute);
            // Starts true because nothing has been loaded yet.
            IsCleanData = true;
        }

        #region - - - - - START - - - - -

        /// <summary>
        /// Sets URL before sending, so HasURL and its callback are updated first. The request uses
        /// the url argument itself.
        /// </summary>
        public void Start(string url) {
            IsCurrentTab = true;
            URL = url;
            SendRequest(url);
        }
        #endregion

        #region - - - - - Properties - - - - -

        public bool IsStartingViewPageSource { get; set; }
        public bool IsCurrentTab { get; set; }
        #endregion

        #region - - - - - Notifying properties - - - - -

        /// <summary>
        /// Static, so the last URL typed into one instance is what the next instance shows.
        /// </summary>
        private static string _url = Resources.ViewPageSource_Url_Default;
        /// <summary>
        /// Static like _url. It is set only through the HasURL setter, which the URL setter drives.
        /// </summary>
        private static bool _hasURL;
        private bool _isCleanData;
        private bool _loading;
        private FlowDocument _general;
        private FlowDocument _responseHeaders;
        private FlowDocument _requestHeaders;
        private FlowDocument _queryStringParameters;
        private FlowDocument _redirects;
        private int _responseHeadersCount;
        private int _requestHeadersCount;
        private int _queryStringParametersCount;
        private int _redirectsCount;
        private string _responseString;
        private string _message;
        private bool _showMessage;
        private bool _isError;
        private bool _showGeneral;
        private bool _showResponseHeaders;
        private bool _showRequestHeaders;
        private bool _showQueryStringParameters;
        private bool _showRedirects;
        /// <summary>
        /// These expand states are static, so opening or collapsing a section carries over to later
        /// instances. Every section starts expanded.
        /// </summary>
        private static bool _generalIsExpanded = true;
        private static bool _responseHeadersIsExpanded = true;
        private static bool _requestHeadersIsExpanded = true;
        private static bool _queryStringParametersIsExpanded = true;
        private static bool _redirectsIsExpanded = true;
        private bool _textEditorIsEnabled;

        /// <summary>
        /// Адрес ресурса
        /// </summary>
        public string URL {
            get { return _url; }
            // After a change, HasURL becomes false for a null or empty string. That is the value
            // SendRequestCanExecute returns.
            set { SetProperty(ref _url, value, nameof(URL), newValue => HasURL = !string.IsNullOrEmpty(newValue)); }
        }

        /// <summary>
        /// Показывает введен ли адрес ресурса
        /// </summary>
        public bool HasURL {
            get { return _hasURL; }
            // A change here also calls RunDefaultAction through the SetProperty callback.
            set { SetProperty(ref _hasURL, value, nameof(HasURL), newValue => RunDefaultAction()); }
        }

        /// <summary>
        /// Показывает очищены ли данные запроса
        /// </summary>
        public bool IsCleanData {
            get { return _isCleanData; }
            set { SetProperty(ref _isCleanData, value, nameof(IsCleanData), null); }
        }

        /// <summary>
        /// Получает флаг загрузки данных
        /// </summary>
        public bool Loading {
            get { return _loading; }
            set { SetProperty(ref _loading, value, nameof(Loading), null); }
        }

        /// <summary>
        /// Получает «Общая информация»
        /// </summary>
        public FlowDocument General {
            get { return _general; }
            // Each document setter drives its Show flag, so assigning null hides the section.
            // ClearLoadedData relies on this to hide all five sections.
            set { SetProperty(ref _general, value, nameof(General), newValue => ShowGeneral = newValue != null); }
        }

        /// <summary>
        /// Получает «Заголовки ответа»
        /// </summary>
        public FlowDocument ResponseHeaders {
            get { return _responseHeaders; }
            set { SetProperty(ref _responseHeaders, value, nameof(ResponseHeaders), newValue => ShowResponseHeaders = newValue != null); }
        }

        /// <summary>
        /// Получает «Заголовки запроса»
        /// </summary>
        public FlowDocument RequestHeaders {
            get { return _requestHeaders; }
            set { SetProperty(ref _requestHeaders, value, nameof(RequestHeaders), newValue => ShowRequestHeaders = newValue != null); }
        }

        /// <summary>
        /// Получает «Строка запроса»
        /// </summary>
        public FlowDocument QueryStringParameters {
            get { return _queryStringParameters; }
            set { SetProperty(ref _queryStringParameters, value, nameof(QueryStringParameters), newValue => ShowQueryStringParameters = newValue != null); }
        }

        /// <summary>
        /// Получает «Редиректы»
        /// </summary>
        public FlowDocument Redirects {
            get { return _redirects; }
            set { SetProperty(ref _redirects, value, nameof(Redirects), newValue => ShowRedirects = newValue != null); }
        }

        /// <summary>
        /// Получает количество «Заголовки ответа»
        /// </summary>
        public int ResponseHeadersCount {
            get { return _responseHeadersCount; }
            set { SetProperty(ref _responseHeadersCount, value, nameof(ResponseHeadersCount), null); }
        }

        /// <summary>
        /// Получает количество «Заголовки запроса»
        /// </summary>
        public int RequestHeadersCount {
            get { return _requestHeadersCount; }
            set { SetProperty(ref _requestHeadersCount, value, nameof(RequestHeadersCount), null); }
        }

        /// <summary>
        /// Получает количество «Строка запроса»
        /// </summary>
        public int QueryStringParametersCount {
            get { return _queryStringParametersCount; }
            set { SetProperty(ref _queryStringParametersCount, value, nameof(QueryStringParametersCount), null); }
        }

        /// <summary>
        /// Получает количество «Редиректы»
        /// </summary>
        public int RedirectsCount {
            get { return _redirectsCount; }
            set { SetProperty(ref _redirectsCount, value, nameof(RedirectsCount), null); }
        }

        /// <summary>
        /// Получает строку исходного кода
        /// </summary>
        public string ResultString {
            get { return _responseString; }
            // Any non-null string enables the editor, including an empty one. ClearLoadedData sets
            // null, which disables it.
            set { SetProperty(ref _responseString, value, nameof(ResultString), newValue => TextEditorIsEnabled = newValue != null); }
        }

        /// <summary>
        /// Получает или задает сообщение
        /// </summary>
        public string Message {
            get { return _message; }
            // A null or empty message hides the message area.
            set { SetProperty(ref _message, value, nameof(Message), newValue => ShowMessage = !string.IsNullOrEmpty(newValue)); }
        }

        /// <summary>
        /// Показывает есть ли сообщение
        /// </summary>
        public bool ShowMessage {
            get { return _showMessage; }
            set { SetProperty(ref _showMessage, value, nameof(ShowMessage), null); }
        }

        /// <summary>
        /// Показывает было ли ошибочное состояние
        /// </summary>
        public bool IsError {
            get { return _isError; }
            set { SetProperty(ref _isError, value, nameof(IsError), null); }
        }

        /// <summary>
        /// Показывает есть ли данные в «Общая»
        /// </summary>
        public bool ShowGeneral {
            get { return _showGeneral; }
            set { SetProperty(ref _showGeneral, value, nameof(ShowGeneral), null); }
        }

        /// <summary>
        /// Показывает есть ли данные в «Заголовки ответа»
        /// </summary>
        public bool ShowResponseHeaders {
            get { return _showResponseHeaders; }
            set { SetProperty(ref _showResponseHeaders, value, nameof(ShowResponseHeaders), null); }
        }

        /// <summary>
        /// Показывает есть ли данные в «Заголовки запроса»
        /// </summary>
        public bool ShowRequestHeaders {
            get { return _showRequestHeaders; }
            set { SetProperty(ref _showRequestHeaders, value, nameof(ShowRequestHeaders), null); }
        }

        /// <summary>
        /// Показывает есть ли данные в «Строка запроса»
        /// </summary>
        public bool ShowQueryStringParameters {
            get { return _showQueryStringParameters; }
            set { SetProperty(ref _showQueryStringParameters, value, nameof(ShowQueryStringParameters), null); }
        }

        /// <summary>
        /// Показывает есть ли данные в «Редиректы»
        /// </summary>
        public bool ShowRedirects {
            get { return _showRedirects; }
            set { SetProperty(ref _showRedirects, value, nameof(ShowRedirects), null); }
        }

        /// <summary>
        /// Показывает должен ли быть развернут содержимый «Общая»
        /// </summary>
        public bool GeneralIsExpanded {
            get { return _generalIsExpanded; }
            set { SetProperty(ref _generalIsExpanded, value, nameof(GeneralIsExpanded), null); }
        }

        /// <summary>
        /// Показывает должен ли быть развернут содержимый «Заголовки ответа»
        /// </summary>
        public bool ResponseHeadersIsExpanded {
            get { return _responseHeadersIsExpanded; }
            set { SetProperty(ref _responseHeadersIsExpanded, value, nameof(ResponseHeadersIsExpanded), null); }
        }

        /// <summary>
        /// Показывает должен ли быть развернут содержимый «Заголовки запроса»
        /// </summary>
        public bool RequestHeadersIsExpanded {
            get { return _requestHeadersIsExpanded; }
            set { SetProperty(ref _requestHeadersIsExpanded, value, nameof(RequestHeadersIsExpanded), null); }
        }

        /// <summary>
        /// Показывает должен ли быть развернут содержимый «Строка запроса»
        /// </summary>
        public bool QueryStringParametersIsExpanded {
            get { return _queryStringParametersIsExpanded; }
            set { SetProperty(ref _queryStringParametersIsExpanded, value, nameof(QueryStringParametersIsExpanded), null); }
        }

        /// <summary>
        /// Показывает должен ли быть развернут содержимый «Редиректы»
        /// </summary>
        public bool RedirectsIsExpanded {
            get { return _redirectsIsExpanded; }
            set { SetProperty(ref _redirectsIsExpanded, value, nameof(RedirectsIsExpanded), null); }
        }

        /// <summary>
        ///  Показывает доступен ли редактор исходного кода
        /// </summary>
        public bool TextEditorIsEnabled {
            get { return _textEditorIsEnabled; }
            set { SetProperty(ref _textEditorIsEnabled, value, nameof(TextEditorIsEnabled), null); }
        }
        #endregion

        /// <summary>
        /// Aborts a running load, which ends inside StartLoadingStep at the ThreadAbortException
        /// catch. Unlike CancelRequest, it leaves Loading and the shown data as they are.
        /// </summary>
        public void Save() {
            if (_loadingThread != null) {
                _loadingThread.Abort();
                _loadingThread = null;
            }
        }
        #region - - - - - SendRequestCommand - - - - -

        /// <summary>
        /// Command handler. It ignores the parameter and sends whatever URL currently holds.
        /// </summary>
        private void SendRequest(object param) {
            SendRequest(URL);
        }
        #endregion

        #region - - - - - CancelRequestCommand - - - - -

        /// <summary>
        /// Aborts the thread first, then resets Loading so Send is accepted again, then wipes every
        /// result section.
        /// </summary>
        private void CancelRequest(object param) {
            if (_loadingThread != null) {
                _loadingThread.Abort();
                _loadingThread = null;
            }
            Loading = false;
            ClearLoadedData();
        }
        #endregion

        #region - - - - - Methods - - - - -

        /// <summary>
        /// Checks run in this order: parse, then scheme, then the loading guard. A bad URL or
        /// unsupported scheme gets a warning even while a load is running. The web service is
        /// configured only after all checks pass.
        /// </summary>
        private void SendRequest(string url) {
            var uri = WebHelper.ParseUriOrNull(url);
            if (uri == null) {
                ShowWarning(() => Resources.Warning_ViewPageSource_TextBlock_BadUrlFormat, null, false);
                return;
            }
            if (!WebHelper.IsHttpScheme(uri)) {
                ShowWarning(() => Resources.Warning_ViewPageSource_TextBlock_UrlProtocolIsNotSupported, null, false);
                return;
            }
            // A request sent while one is still loading is ignored and leaves the running one untouched.
            if (_loading) return;
            _requestURL = uri;

            // Query parameters reach the web service only when WebHelper.ParseQueryString returns
            // a collection.
            var queryParameters = WebHelper.ParseQueryString(_requestURL);
            if (queryParameters != null) {
                _webService.Initialize(queryParameters);
            }

            // Called on every request after any query setup, before the thread starts using the
            // service.
            _webService.InitializeForViewPageSource();

            ViewPageSourceLoadingStarted();
        }

        /// <summary>
        /// Repeats the _loading check so a direct call cannot start a second thread.
        /// </summary>
        private void ViewPageSourceLoadingStarted() {
            if (_loading) return;

            // ClearLoadedData sets IsCleanData to true, so it must run before IsCleanData is set
            // to false here.
            ClearLoadedData();
            IsCleanData = false;
            // Loading is set before the thread starts, so Cancel becomes available and later sends
            // are ignored from this point.
            Loading = true;
            // A foreground thread keeps the process alive until the load finishes or is aborted.
            _loadingThread = new Thread(StartLoadingStep) { IsBackground = false };
            _loadingThread.Start();
        }

        /// <summary>
        /// Resets every result property to its empty state and, through the setters, hides all
        /// sections and disables the editor. Loading is not changed here.
        /// </summary>
        private void ClearLoadedData() {
            General = null;
            ResponseHeaders = null;
            RequestHeaders = null;
            QueryStringParameters = null;
            Redirects = null;

            ResponseHeadersCount = 0;
            RequestHeadersCount = 0;
            QueryStringParametersCount = 0;
            RedirectsCount = 0;

            ResultString = null;
            Message = null;

            IsError = false;
            IsCleanData = true;

            ClearRequestData?.Invoke();
        }

        /// <summary>
        /// Runs on the loading thread. The fetch, the DNS lookup and the line lists are done here,
        /// while every FlowDocument is built inside RunOnUiThread because WPF document elements
        /// belong to the thread that creates them.
        /// </summary>
        private void StartLoadingStep() {
            try {
                PageScanResult crawlingModel = _webService.GetCrawlingModel(new Link(_requestURL.ToString(), 0), null, _stringTypes, false);

                // The three first rows use literal labels. The rows added after them take their
                // labels from Resources.
                List<LineItem> generalLines = new List<LineItem> {
                    new LineItem("Type", _pageTypeService.GetText(crawlingModel.Type)),
                    new LineItem("URL", crawlingModel.URI.AbsoluteUri),
                    new LineItem("Method", crawlingModel.Method)
                };

                // The text is null when there is no error text and no status code, and then the
                // status row is left out.
                var statusCode = GetStatusCodeText(crawlingModel, crawlingModel.StatusCode);

                if (!string.IsNullOrEmpty(statusCode)) generalLines.Add(new LineItem(Resources.ViewPageSource_FlowDocumentTextBox_General_StatusCode_Column, statusCode));

                // Times are shown as the raw number plus " ms", so 120 becomes "120 ms".
                generalLines.Add(new LineItem(Resources.ViewPageSource_FlowDocumentTextBox_General_ResponseTime_Column, $"{crawlingModel.ResponseTime} ms"));
                generalLines.Add(new LineItem(Resources.ViewPageSource_FlowDocumentTextBox_General_ContentDownloadTime_Column, $"{crawlingModel.ContentDownloadTime} ms"));
                // Shows only the first resolved address. The host comes from the requested URL and
                // the port from crawlingModel.URI. A SocketException only drops the IP row.
                try {
                    IPAddress[] ipAddresses = Dns.GetHostAddresses(_requestURL.Host);
                    if (ipAddresses != null && ipAddresses.Length != 0) {
                        generalLines.Add(new LineItem(
                            Resources.ViewPageSource_FlowDocumentTextBox_General_IP_Column,
                            $"{ipAddresses[0]}:{crawlingModel.URI.Port}"));
                    }
                }
                catch (SocketException) { }

                var responseHeadersLines = GetKeyValueDataFromNameValueCollection(crawlingModel.ResponseHeaders);
                var requestHeadersLines = GetKeyValueDataFromNameValueCollection(crawlingModel.RequestHeaders);
                // Query rows come from the final URI's query. An empty query gives an empty list,
                // so the count is 0 and the section is hidden.
                var queryLines = GetKeyValueDataFromNameValueCollection(HttpUtility.ParseQueryString(crawlingModel.URI.Query));

                // Everything in this block touches bound properties or creates FlowDocuments, so
                // it runs on the UI thread.
                RunOnUiThread(() => {
                    General = GetFlowDocumentWithKeyValueData(generalLines);
                    // Header rows are sorted by name. Query rows keep their order from the URL.
                    ResponseHeaders = GetFlowDocumentWithKeyValueData(GetSortedKeyValueDataFromNameValueCollection(responseHeadersLines));
                    RequestHeaders = GetFlowDocumentWithKeyValueData(GetSortedKeyValueDataFromNameValueCollection(requestHeadersLines));
                    QueryStringParameters = GetFlowDocumentWithKeyValueData(queryLines);
                    // The final row of the chain uses the text for LastStatusCode, not StatusCode.
                    Redirects = GetFlowDocumentWithRedirects(crawlingModel.Redirects, GetStatusCodeText(crawlingModel, crawlingModel.LastStatusCode));

                    // Counts are taken from the unsorted lists, which hold the same items. A null
                    // list leaves the 0 set by ClearLoadedData.
                    if (responseHeadersLines != null) ResponseHeadersCount = responseHeadersLines.Count;
                    if (requestHeadersLines != null) RequestHeadersCount = requestHeadersLines.Count;
                    if (queryLines != null) QueryStringParametersCount = queryLines.Count;
                    if (crawlingModel.Redirects != null) RedirectsCount = crawlingModel.Redirects.Count;

                    Loading = false;

                    // HasFlag is true only when every bit of Type is in _stringTypes.
                    if (!_stringTypes.HasFlag(crawlingModel.Type)) {
                        Message = Resources.ViewPageSource_TextEditor_Message_TextBlock_TypeIsNotSupport;
                    }

                    // Runs after the type check, so a missing status code overwrites the
                    // unsupported-type message and also marks the result as an error.
                    if (!crawlingModel.StatusCode.HasValue) {
                        Message = string.Format(Resources.ViewPageSource_TextEditor_Message_TextFormat_InvalidStatusCode, statusCode);
                        IsError = true;
                    }

                    // Set even when the type is not in the mask. Any non-null string enables the
                    // editor.
                    ResultString = crawlingModel.ResultString;

                    UrlLoaded?.Invoke(crawlingModel.Type);
                });
            }
            catch (ThreadAbortException) { }
            finally {
                // Runs after completion, after an abort, and after any exception, so the field
                // never points at a finished thread.
                _loadingThread = null;
            }
        }

        /// <summary>
        /// One row per hop, pairing the hop's source URL with its own status text. The row is never
        /// marked final.
        /// </summary>
        private RedirectRow GetRedirectRow(Redirect redirect) {
            return new RedirectRow(redirect.Source, _httpStatusCodeService.GetText(redirect.SourceStatusCode), false);
        }

        /// <summary>
        /// Returns null for a null collection, which callers treat as "no section". The indexer
        /// joins repeated keys, so "a=1&amp;a=2" gives one row "a" with value "1,2" and a count of
        /// 1.
        /// </summary>
        private List<LineItem> GetKeyValueDataFromNameValueCollection(NameValueCollection nameValueCollection) {
            if (nameValueCollection == null) return null;

            List<LineItem> list = new List<LineItem>();

            foreach (string key in nameValueCollection) {
                list.Add(new LineItem(key, nameValueCollection[key]));
            }

            return list;
        }

        /// <summary>
        /// Keeps null as null. Otherwise the order comes from OrderBy with the default string
        /// comparer on Name.
        /// </summary>
        private List<LineItem> GetSortedKeyValueDataFromNameValueCollection(List<LineItem> keyValueDataList) {
            if (keyValueDataList == null) return null;

            return keyValueDataList.OrderBy(item => item.Name).ToList();
        }

        /// <summary>
        /// Returns null for null or empty input, which hides the section through its setter. Each
        /// row is rendered as a bold "Name: " followed by the value and a line break.
        /// </summary>
        private FlowDocument GetFlowDocumentWithKeyValueData(List<LineItem> keyValueDatas) {
            if (keyValueDatas == null || keyValueDatas.Count == 0) return null;

            FlowDocument flowDocument = new FlowDocument();
            Paragraph paragraph = new Paragraph();
            flowDocument.Blocks.Add(paragraph);
            foreach (LineItem item in keyValueDatas) {
                Bold bold = new Bold();
                bold.Inlines.Add(new Run($"{item.Name}: "));
                paragraph.Inlines.Add(bold);
                paragraph.Inlines.Add(new Run($"{item.Value}"));
                paragraph.Inlines.Add(new LineBreak());
            }
            // Removes the trailing LineBreak so the text does not end in a blank line. The guard
            // above ensures at least one row exists.
            paragraph.Inlines.Remove(paragraph.Inlines.Last());
            return flowDocument;
        }

        /// <summary>
        /// One row per redirect source, then one final row. With two redirects A→B and B→C the rows
        /// are A, B, then C from the last Destination with lastStatusCode.
        /// </summary>
        private FlowDocument GetFlowDocumentWithRedirects(List<Redirect> redirects, string lastStatusCode) {
            if (redirects == null || redirects.Count == 0) return null;

            List<RedirectRow> keyValueDatas = redirects.Select(GetRedirectRow).ToList();

            Redirect redirect = redirects.Last();

            if (!string.IsNullOrEmpty(redirect.Destination)) {
                keyValueDatas.Add(new RedirectRow(redirect.Destination, lastStatusCode, true));
            } else {
                // When the last Destination is empty, the final row shows OriginTo with
                // DefaultValues.LookupText09 instead of a status.
                keyValueDatas.Add(new RedirectRow(redirect.OriginTo, DefaultValues.LookupText09, true));
            }

            FlowDocument flowDocument = new FlowDocument();
            Paragraph paragraph = new Paragraph();
            flowDocument.Blocks.Add(paragraph);

            foreach (var item in keyValueDatas) {
                paragraph.Inlines.Add(new Run($"{item.URL} "));
                Bold bold = new Bold();
                bold.Inlines.Add(new Run($"{item.StatusCode} "));
                paragraph.Inlines.Add(bold);
                // Only rows before the final one get the coloured arrow and a line break, so the
                // chain reads top to bottom.
                if (!item.IsFinalRedirect) {
                    paragraph.Inlines.Add(new Run(" → ") { Foreground = new SolidColorBrush(Color.FromRgb(163, 21, 21)) });
                    paragraph.Inlines.Add(new LineBreak());
                }
            }
            return flowDocument;
        }

        /// <summary>
        /// Precedence is OtherFailedStatusError, then WebExceptionStatus, then the status code.
        /// Error text wins even when a code exists, and the result is null only when all three are
        /// absent. It is called once with StatusCode and once with LastStatusCode.
        /// </summary>
        private string GetStatusCodeText(PageScanResult scanResult, int? statusCode) {
            string content;
            if (!string.IsNullOrEmpty(scanResult.OtherFailedStatusError)) {
                content = scanResult.OtherFailedStatusError;
            }
            else if (scanResult.WebExceptionStatus != null) {
                content = scanResult.WebExceptionStatus.ToString();
            }
            else if (statusCode == null) {
                content = null;
            }
            else {
                content = _httpStatusCodeService.GetText(statusCode.Value);
            }
            return content;
        }

        /// <summary>
        /// Immutable name and value pair, used for every key-value section.
        /// </summary>
        private class LineItem {
            public string Name { get; private set; }
            public string Value { get; private set; }
            public LineItem(string name, string value) {
                Name = name;
                Value = value;
            }
        }

        /// <summary>
        /// One line of the redirect chain. IsFinalRedirect suppresses the arrow and the line break
        /// after it.
        /// </summary>
        private class RedirectRow {
            public string URL { get; private set; }
            public string StatusCode { get; private set; }
            public bool IsFinalRedirect { get; private set; }

            public RedirectRow(string URL, string StatusCode, bool IsFinalRedirect = false) {
                this.URL = URL; this.StatusCode = StatusCode;
                this.IsFinalRedirect = IsFinalRedirect;
            }
        }
        #endregion

        #region - - - - - CanExecute - - - - -
        /// <summary>
        /// Depends only on HasURL. A load in progress does not disable Send, and SendRequest
        /// ignores the send instead.
        /// </summary>
        private bool SendRequestCanExecute(object param) {
            return HasURL;
        }

        /// <summary>
        /// True only while a load runs. CancelRequest sets Loading to false, which makes this
        /// return false afterwards.
        /// </summary>
        private bool CancelRequestCanExecute(object param) {
            return Loading;
        }
        #endregion
    }
}
