/*
 * Represents one URL record read from a sitemap. The four sitemap fields are fixed when the record
 * is built, while callers fill in the resolved URL and the filter flags later. All values are kept
 * as raw strings, so no date, frequency or priority parsing or checking happens here.
 */
namespace Scanning
{
    internal sealed class SitemapEntry : IUrlEntry
    {
        private string _location;
        private string _lastModified;
        private string _changeFrequency;
        private string _priority;
        private string _url;
        private bool _isAllowedUrl;
        private bool _isSkipped;

        #region Props

		/// <summary>
		/// Локейшн.
		/// </summary>
        public string Location
        {
            get
            {
                return _location;
            }

            private set
            {
                _location = value;
            }
        }

		/// <summary>
		/// LastMod.
		/// </summary>
        public string LastModified
        {
            get
            {
                return _lastModified;
            }

            private set
            {
                _lastModified = value;
            }
        }

		/// <summary>
		/// ChangeFreq.
		/// </summary>
        public string ChangeFrequency
        {
            get
            {
                return _changeFrequency;
            }

            private set
            {
                _changeFrequency = value;
            }
        }

		/// <summary>
		/// Priority.
		/// </summary>
        public string Priority
        {
            get
            {
                return _priority;
            }

            private set
            {
                _priority = value;
            }
        }

		/// <summary>
		/// URL.
		/// </summary>
        public string URL
        {
            // This is null until a caller assigns it, because the constructor sets only the four
            // sitemap fields. It is stored apart from Location, so the two may differ.
            get
            {
                return _url;
            }

            set
            {
                _url = value;
            }
        }

		/// <summary>
		/// Является ли URLом, который прошел через фильтры.
		/// </summary>
        public bool IsAllowedURL
        {
            // Both flags start as false and are independent: nothing here stops an entry from
            // being allowed and skipped at once.
            get
            {
                return _isAllowedUrl;
            }

            set
            {
                _isAllowedUrl = value;
            }
        }

		/// <summary>
		/// Нужно ли пропустить данную запись.
		/// </summary>
        public bool IsSkipped
        {
            get
            {
                return _isSkipped;
            }

            set
            {
                _isSkipped = value;
            }
        }

        #endregion

		/// <summary>
		/// Конструктор записи.
		/// </summary>
        public SitemapEntry(string location, string lastModified, string changeFrequency, string priority)
        {
            // Arguments are stored unchanged, including null or empty strings, so a missing
            // lastmod or priority appears as whatever the caller passed.
            this.Location = location;

            this.LastModified = lastModified;

            this.ChangeFrequency = changeFrequency;

            this.Priority = priority;
        }
    }
}
