/*
 * Pairs a URL string with an HTML node so later steps can keep the link and its element together.
 * Both values are set once by the constructor.
 */
namespace Scanning
{
    internal sealed class UrlNodePair
    {
        private string _url;
        private HtmlAgilityPack.HtmlNode _htmlNode;

        public string Url
        {
            get
            {
                return _url;
            }

            private set
            {
                _url = value;
            }
        }

        public HtmlAgilityPack.HtmlNode Node
        {
            get
            {
                return _htmlNode;
            }

            private set
            {
                _htmlNode = value;
            }
        }

        /// <summary>
        /// Null values are stored as given.
        /// </summary>
        public UrlNodePair(string url, HtmlAgilityPack.HtmlNode htmlNode)
        {
            this.Url = url;

            this.Node = htmlNode;
        }
    }
}
