/*
 * Groups SitemapLink objects under the UrlGroupBase contract. A link group therefore has the id,
 * seed and redirect fields of other groups and reports its size through URLsCount.
 */
using System.Collections.Generic;

namespace Scanning
{
    internal sealed class SitemapLinkSet : UrlGroupBase
    {
        private List<SitemapLink> _loopCollection;

        #region Props

        /// <summary>
        /// Коллекция ссылок
        /// </summary>
        public List<SitemapLink> Links
        {
            get { return this._loopCollection; }
            set { this._loopCollection = value; }
        }

        /// <summary>
        /// Кол-во ссылок
        /// </summary>
        public override int URLsCount
        {
            get
            {
                // A null list counts as zero links.
                if (this.Links == null)
                    return 0;

                return this.Links.Count;
            }
        }

        #endregion
    }
}
