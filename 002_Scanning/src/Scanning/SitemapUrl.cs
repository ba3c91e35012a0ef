/*
 * Describes one sitemap file URL that is both a group and an entry. As a UrlGroupBase it carries
 * the id, seed and redirect fields and counts its records; as an IUrlEntry it carries its own URL
 * and filter flags. The records read from the file are kept in Entries, and URLsCount reports how
 * many there are.
 */
using System.Collections.Generic;

namespace Scanning
{
    internal sealed class SitemapUrl : UrlGroupBase, IUrlEntry
    {
        private int _index;
        private string _url;
        private string _location;
        private string _role;
        private bool _isAllowedUrl;
        private bool _isSkipped;
        private bool _isRedirectToSeed;
        /// <summary>
        /// This is null until assigned, since no constructor here creates the list.
        /// </summary>
        private List<SitemapEntry> _entries;

        #region Props

        public int Index
        {
            get
            {
                return this._index;
            }

            set
            {
                this._index = value;
            }
        }

        /// <summary>
        /// Полный URI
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
        /// Значение атрибута Loc
        /// </summary>
        public string Location
        {
            // Held apart from URL, so the loc value and the full URL can differ, and neither is
            // derived from the other here.
            get
            {
                return this._location;
            }

            set
            {
                this._location = value;
            }
        }

        public string Role
        {
            get
            {
                return this._role;
            }

            set
            {
                this._role = value;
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

        /// <summary>
        /// Редирект на сид
        /// </summary>
        public bool IsRedirectToSeed
        {
            // Set only from outside; nothing in this class compares URL with SeedURL to decide it.
            get
            {
                return this._isRedirectToSeed;
            }

            set
            {
                this._isRedirectToSeed = value;
            }
        }

        public List<SitemapEntry> Entries
        {
            get
            {
                return this._entries;
            }

            set
            {
                this._entries = value;
            }
        }

        public override int URLsCount
        {
            get
            {
                // The count is of child entries, not of the sitemap URL itself: a file with three
                // entries gives 3, and a null Entries list gives 0.
                if (this.Entries == null)
                    return 0;

                return this.Entries.Count;
            }
        }

        #endregion
    }
}
