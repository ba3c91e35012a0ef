/*
 * Keeps one XML schema validation message with its severity. Position is left out of JSON, so
 * serialized errors carry only the severity and the log text.
 */
using System.Xml.Schema;
using Newtonsoft.Json;

namespace VelneRio.Models.Scan.Sitemap
{
    internal sealed class XmlSchemaErrorModel
    {
        private int _position;
        private XmlSeverityType _severity;
        private string _log;

        #region Props

        [JsonIgnore]
        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public XmlSeverityType Severity
        {
            get { return _severity; }
            set { _severity = value; }
        }

        public string Log
        {
            get { return _log; }
            set { _log = value; }
        }

        #endregion

        /// <summary>
        /// Leaves Log null and Severity at its default value, XmlSeverityType.Error, until they are
        /// set through the properties.
        /// </summary>
        public XmlSchemaErrorModel()
        {
            
        }

        public XmlSchemaErrorModel(XmlSeverityType severity, string log)
        {
            this.Severity = severity;
            this.Log = log;
        }
    }
}
