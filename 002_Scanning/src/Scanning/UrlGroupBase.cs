namespace Scanning
{
    /// <summary>
    /// Base for URL groups. Each subclass reports its own count, and every one shown returns zero
    /// when its collection is null.
    /// </summary>
    internal abstract class UrlGroupBase
    {
        private int _id;
        private string _redirectFromURL;
        private string _seedURL;
        private bool _isActive;

        #region Props

        /// <summary>
        /// Id
        /// </summary>
        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Кол-во собранных URL
        /// </summary>
        public abstract int URLsCount { get; }

        /// <summary>
        /// Искомый URL, используемый для редиректа на стартовый URL
        /// </summary>
        public string RedirectFromURL
        {
            get { return this._redirectFromURL; }
            set { this._redirectFromURL = value; }
        }

        /// <summary>
        /// Стартовый URL для сканирования
        /// </summary>
        public string SeedURL
        {
            get { return this._seedURL; }
            set { this._seedURL = value; }
        }

        public bool IsActive
        {
            get
            {
                return this._isActive;
            }

            set
            {
                this._isActive = value;
            }
        }

        #endregion
    }
}
