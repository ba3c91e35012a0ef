/*
 * Works out, for a page, its address without the last path segment. The constructor takes an
 * explicit Uri or, when that is null, the parent scan result's URI, and derives the base path from
 * it. These values are fixed after construction, while IsProcessed is a plain flag for callers to
 * set.
 */
using System;

namespace Scanning
{
    internal sealed class UrlResolver
    {
        private PageScanResult _parentScanModel;
        private bool _hasOwnUri;
        private Uri _uri;
        private string _basePath;
        private bool _isProcessed;

        #region Props

        /// <summary>
        /// ОБъект ресурса.
        /// </summary>
        public PageScanResult ParentScan
        {
            get
            {
                return _parentScanModel;
            }

            private set
            {
                _parentScanModel = value;
            }
        }

        /// <summary>
        /// Передан ли собственный URI ресурса.
        /// </summary>
        public bool HasOwnUri
        {
            get
            {
                return _hasOwnUri;
            }

            private set
            {
                _hasOwnUri = value;
            }
        }

        /// <summary>
        /// Объект URI этого ресурса.
        /// </summary>
        public Uri Uri
        {
            get
            {
                return this._uri;
            }

            private set
            {
                this._uri = value;
            }
        }

        /// <summary>
        /// Адрес ресурса без последнего сегмента пути.
        /// </summary>
        public string BasePath
        {
            get
            {
                return this._basePath;
            }

            private set
            {
                this._basePath = value;
            }
        }

        #endregion

        /// <summary>
        /// Конструктор анализируемого ресурса.
        /// </summary>
        public UrlResolver(PageScanResult parentScan, Uri uri)
        {
            this.ParentScan = parentScan;

            // When uri is null the parent's URI is used, so parentScan must then be non-null.
            // HasOwnUri records which source was taken.
            this.HasOwnUri = uri != null;

            this.Uri = this.HasOwnUri ? uri : this.ParentScan.URI;

            this.BasePath = GetBasePath(this.Uri);
        }

        public bool IsProcessed
        {
            get
            {
                return this._isProcessed;
            }

            set
            {
                this._isProcessed = value;
            }
        }

        #region Methods

        /// <summary>
        /// Метод получения адреса исходного URI без последнего сегмента пути.
        /// </summary>
        private string GetBasePath(Uri uri)
        {
            int i = 0;

            // GetLeftPart needs an absolute Uri and throws for a relative one; it yields the
            // scheme, host and any port.
            string basePath = uri.GetLeftPart(UriPartial.Authority);

            while (i < uri.Segments.Length - 1)
            {
                basePath = string.Concat(basePath, uri.Segments[i]);

                i++;
            }

            if (basePath != null)
            {
                return basePath.TrimEnd('/');
            }

            // иначе возвращаем null
            return null;
        }

        #endregion
    }
}
