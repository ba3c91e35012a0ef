/*
 * Per-item scan record keyed by Id. It holds parameter values by ParameterType, a set of error
 * kinds, the page type, status codes and indexing flags. A new item counts as internal and starts
 * with empty Params and Errors. An optional LinkRecord row is attached through InitRow, left out
 * of JSON output, and kept in step by SetIncomingLinks.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using VelneRio.Models.Types;
using Newtonsoft.Json;
using Scanning;

namespace VelneRio.Models.Scan
{
    class ScanItemModel
    {
        public ScanItemModel()
        {
            Params = new Dictionary<ParameterType, Object>();
            IsInternal = true;
            Errors = new HashSet<ErrorType>();
        }

        public Dictionary<ParameterType, Object> Params { get; private set; }
        public HashSet<ErrorType> Errors { get; private set; }

        [JsonIgnore]
        public LinkRecord Row { get; private set; }
        public void InitRow(LinkRecord row)
        {
            Row = row;
        }

        public int Id { get; set; }
        public PageType PageType { get; set; }
        public int? StatusCode { get; set; }
        public int? LastStatusCode { get; set; }
        public bool IsInternal { get; set; }
        public bool Canonicalized { get; set; }
        public bool RefreshRedirected { get; set; }
        public bool Disallowed { get; set; }
        public bool Noindex { get; set; }
        public bool Nofollow { get; set; }

        /// <summary>
        /// Writes the count into Params, replacing any earlier value, and copies it into the
        /// attached row's parameters. Before InitRow is called, only Params changes.
        /// </summary>
        public void SetIncomingLinks(int count)
        {
            Params[ParameterType.IncomingLinks] = count;
            if (Row != null)
            {
                Row.Parameters.Count = count;
            }
        }
    }
}
