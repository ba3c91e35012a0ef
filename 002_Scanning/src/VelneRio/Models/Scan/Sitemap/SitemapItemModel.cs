/*
 * Holds the scan result for one sitemap file: its parameters, the error types found, any XML
 * schema validation messages, its HTTP status, its type and its place in the parent-child tree.
 * The constructor creates all three collections, so they are never null. Because their setters are
 * private, callers can only fill them, not replace them. The UI row is attached later through
 * InitRow and is excluded from JSON output.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VelneRio.Models.Types;

namespace VelneRio.Models.Scan.Sitemap
{
    internal sealed class SitemapItemModel
    {
        /// <summary>
        /// Values are typed as object, so each reader must know which type a given parameter key
        /// holds.
        /// </summary>
        private Dictionary<SitemapParameterType, object> _params;
        /// <summary>
        /// This is a set, so reporting the same error type twice leaves one entry.
        /// </summary>
        private HashSet<SitemapErrorType> _errors;
        private List<XmlSchemaErrorModel> _xmlSchemaErrors;
        private SitemapRowModel _row;
        private int _id;
        private int _parentId;
        /// <summary>
        /// Null means no status was recorded, which is distinct from any real status code.
        /// </summary>
        private int? _httpStatusCode;
        private SitemapItemType _fileType;

        #region Props

        /// <summary>
        /// Коллекция: [Параметр файла, Его значение]
        /// </summary>
        public Dictionary<SitemapParameterType, object> Params
        {
            get { return _params; }
            private set { _params = value; }
        }

        /// <summary>
        /// Коллекция типов ошибок, обнаруженных в файле
        /// </summary>
        public HashSet<SitemapErrorType> Errors
        {
            get { return _errors; }
            private set { _errors = value; }
        }

        /// <summary>
        /// Коллекция обнаруженных ошибок XMLSchema
        /// </summary>
        public List<XmlSchemaErrorModel> XmlSchemaErrors
        {
            get { return _xmlSchemaErrors; }
            private set { _xmlSchemaErrors = value; }
        }

        /// <summary>
        /// UI: Сгенерированная строка
        /// </summary>
        [JsonIgnore]
        public SitemapRowModel Row
        {
            get { return _row; }
            private set { _row = value; }
        }

        #endregion

        public SitemapItemModel()
        {
            this.Params = new Dictionary<SitemapParameterType, object>();
            this.Errors = new HashSet<SitemapErrorType>();
            this.XmlSchemaErrors = new List<XmlSchemaErrorModel>();
        }

        #region Props

        /// <summary>
        /// Идентификатор файла
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Идентификатор родителя файла
        /// </summary>
        public int ParentId
        {
            get { return _parentId; }
            set { _parentId = value; }
        }

        /// <summary>
        /// Статус-код файла
        /// </summary>
        public int? StatusCode
        {
            get { return _httpStatusCode; }
            set { _httpStatusCode = value; }
        }

        /// <summary>
        /// Тип файла
        /// </summary>
        public SitemapItemType Type
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Инициализация RowModel
        /// </summary>
        public void InitRow(SitemapRowModel row)
        {
            // Row stays null until this is called. The row's own Id and ParentId are not compared
            // with this item's, and a later call replaces the earlier row.
            this.Row = row;
        }

        #endregion
    }
}
