/*
 * Holds sitemap data for a host. SitemapUrlSet collects SitemapUrl objects and reports how many
 * there are through the UrlGroupBase contract. SitemapLink stores one found link with its source
 * text and its allowed and skipped flags.
 */
using System.Collections.Generic;

namespace Scanning
{
    internal sealed class SitemapUrlSet : UrlGroupBase
    {
        private List<SitemapUrl> _urls;

        #region Props

        /// <summary>
        /// Коллекция URL
        /// </summary>
        public List<SitemapUrl> Urls
        {
            get { return this._urls; }
            set { this._urls = value; }
        }

        /// <summary>
        /// Кол-во URL
        /// </summary>
        public override int URLsCount
        {
            get
            {
                // A null list counts as zero URLs, so URLsCount can be read before Urls is
                // assigned; an empty list also gives 0.
                if (this.Urls == null)
                    return 0;

                return this.Urls.Count;
            }
        }
        #endregion
    }
}

namespace Scanning
{
    /// <summary>
    /// Unlike SitemapUrl, a link keeps no parsed sitemap fields. Callers set its URL and Source
    /// separately, and the two are not checked against each other.
    /// </summary>
    internal sealed class SitemapLink : IUrlEntry
    {
        private string _url;
        private string _source;
        private bool _isAllowedUrl;
        private bool _isSkipped;

        #region Props

        /// <summary>
        /// Полный url
        /// </summary>
        public string URL
        {
            get
            {
                return this._url;
            }

            set
            {
                this._url = value;
            }
        }

        /// <summary>
        /// Значение локейшн
        /// </summary>
        public string Source
        {
            // Source is also what Location returns, so setting Source changes Location; there is
            // no separate location field.
            get
            {
                return this._source;
            }

            set
            {
                this._source = value;
            }
        }

        /// <summary>
        /// URL попадает под маски сканирования
        /// </summary>
        public bool IsAllowedURL
        {
            get
            {
                return this._isAllowedUrl;
            }

            set
            {
                this._isAllowedUrl = value;
            }
        }

        /// <summary>
        /// URL пропускается фильтрами
        /// </summary>
        public bool IsSkipped
        {
            get
            {
                return this._isSkipped;
            }

            set
            {
                this._isSkipped = value;
            }
        }

        #endregion

        /// <summary>
        /// Значение Локейшн
        /// </summary>
        public string Location => this.Source;
    }
}
