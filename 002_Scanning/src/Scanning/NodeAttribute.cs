using HtmlAgilityPack;

namespace Scanning
{
    /// <summary>
    /// One resource to analyze: its name, its href value and the HTML node that contains it. All
    /// three are fixed at construction.
    /// </summary>
    internal sealed class NodeAttribute
    {
        private string _name;
        private string _href;
        private HtmlNode _docNode;

        #region Props

        /// <summary>
        /// Название ресурса, по которому будет выполнен анализ
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }

            private set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Значение href ресурса, по которому будет выполнен анализ
        /// </summary>
        public string Href
        {
            get
            {
                return _href;
            }

            private set
            {
                _href = value;
            }
        }

        /// <summary>
        /// Объект html-блока, содержащего ресурс, по которому будет выполнен анализ
        /// </summary>
        public HtmlNode Element
        {
            get
            {
                return _docNode;
            }

            private set
            {
                _docNode = value;
            }
        }

        #endregion

        /// <summary>
        /// Конструктор анализа гиперсслыки
        /// </summary>
        public NodeAttribute(string name, string href, HtmlNode docNode)
        {
            this.Name = name;

            this.Href = href;

            this.Element = docNode;
        }
    }
}
