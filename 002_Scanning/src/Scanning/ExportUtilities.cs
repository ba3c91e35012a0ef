/*
 * Holds small value records for page and sitemap scan issues: each issue ties an error kind to a
 * severity and an affected parameter, and each column ties a parameter to a cell type and a width.
 * The page and sitemap structs mirror each other and differ only in the enum types they store. All
 * struct fields are set only in the constructors and exposed through read-only properties.
 * ParameterFilter keeps its own copies of a chosen parameter set and an optional severity set.
 */
using System;
using System.Collections.Generic;

using VelneRio.Models.Types;

namespace Scanning
{
    internal struct IssueRecord
    {
        private ErrorType _error;
        private SeverityType _severity;
        private ParameterType _parameter;
        private bool _isDuplicate;

        public ErrorType Error => _error;

        public SeverityType Severity => _severity;

        public ParameterType Parameter => _parameter;

        public bool IsDuplicate => _isDuplicate;

        public IssueRecord(ErrorType error, SeverityType severity, ParameterType parameter)
        {
            _error = error;
            _severity = severity;
            _parameter = parameter;
            // The duplicate flag comes from the enum member's name: a member whose name ends in
            // DUPLICATE_ is flagged, so renaming enum members changes this value.
            _isDuplicate = error.ToString().EndsWith("DUPLICATE_");
        }
    }

    internal struct ParameterColumn
    {
        private ParameterType _parameter;
        private Type _type;
        private double _width;

        public ParameterType Parameter => _parameter;

        public Type ColumnType => _type;

        public double Width => _width;

        /// <summary>
        /// Width defaults to 130 when the caller omits it.
        /// </summary>
        public ParameterColumn(ParameterType parameter, Type type, double width = 130)
        {
            _parameter = parameter;
            _type = type;
            _width = width;
        }
    }

    internal struct SitemapIssueRecord
    {
        private SitemapErrorType _error;
        private SeverityType _severity;
        private SitemapParameterType _parameter;
        private bool _isDuplicate;

        public SitemapErrorType Error => _error;

        public SeverityType Severity => _severity;

        public SitemapParameterType Parameter => _parameter;

        public bool IsDuplicate => _isDuplicate;

        public SitemapIssueRecord(SitemapErrorType error, SeverityType severity, SitemapParameterType parameter)
        {
            _error = error;
            _severity = severity;
            _parameter = parameter;
            // Uses the same name-suffix rule as IssueRecord, applied to the sitemap error enum.
            _isDuplicate = error.ToString().EndsWith("DUPLICATE_");
        }
    }

    internal struct SitemapParameterColumn
    {
        private SitemapParameterType _parameter;
        private Type _type;
        private double _width;

        public SitemapParameterType Parameter => _parameter;

        public Type ColumnType => _type;

        public double Width => _width;
        
        /// <summary>
        /// Uses the same 130 default width as ParameterColumn.
        /// </summary>
        public SitemapParameterColumn(SitemapParameterType parameter, Type type, double width = 130)
        {
            _parameter = parameter;
            _type = type;
            _width = width;
        }
    }

    internal sealed class ParameterFilter
    {
        public HashSet<ParameterType> Parameters
        {
            get;
            private set;
        }

        public HashSet<ParameterType> Severities
        {
            get;
            private set;
        }

        public bool IsInverted
        {
            get;
            private set;
        }

        public ParameterFilter(
            HashSet<ParameterType> param, 
            HashSet<ParameterType> severities, 
            bool headers)
        {
            // The set is copied, so later changes to the caller's set do not reach the filter; a
            // null argument makes the HashSet constructor throw ArgumentNullException.
            Parameters = new HashSet<ParameterType>(param);
            // A null severities argument leaves Severities null rather than empty, so readers must
            // check for null.
            if (severities != null) Severities = new HashSet<ParameterType>(severities);
            // IsInverted takes the headers argument unchanged.
            IsInverted = headers;
        }
    }
}
