/*
 * Holds the ids that tie a UI row to its sitemap file and to that file's parent; both ids are
 * fixed by the constructor.
 */
using Scanning;

namespace VelneRio.Models.Scan.Sitemap
{
    internal sealed class SitemapRowModel : ModelBase
    {
        private int _id;
        private int _parentId;

        #region Props

        /// <summary>
        /// Идентификатор Sitemap-файла
        /// </summary>
        public int Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        /// <summary>
        /// Идентификатор родительского Sitemap-файла
        /// </summary>
        public int ParentId
        {
            get { return _parentId; }
            private set { _parentId = value; }
        }

        #endregion

        /// <summary>
        /// Values are stored without checks, so an id equal to parentId is accepted.
        /// </summary>
        public SitemapRowModel(int id, int parentId)
        {
            this.Id = id;
            this.ParentId = parentId;
        }
    }
}
