/*
 * Fills each issue row's parameter dictionary with one cell per requested parameter type, then
 * passes the updated data back to the row. RefreshRows builds the cell descriptors once from the
 * parameter set and reuses them for every row. UpdateRow looks up each parameter's value on the
 * item and falls back to the descriptor's default when the value is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using VelneRio.Models.Types;
using Resources = VelneRio.Properties;

namespace Scanning
{
    sealed class IssueTable : IIssueRowsUpdater
    {
        public void RefreshRows(List<IssueItem2> items, HashSet<IssueParameterType> issueParameters)
        {
            // A null or empty list returns early, so GetIssueParams never runs and the parameter
            // set is not read in that case.
            if (items == null || !items.Any())
                return;
            var issueParams = GetIssueParams(issueParameters);
            foreach (var dataGridRow in items)
            {
                UpdateRow(dataGridRow, issueParams);
            }
        }

        private void UpdateRow(IssueItem2 dataGridRow, IssueParameterCell[] issueParams)
        {
            // A row without data gets a new IssueRow. Existing data is reused, and its cells are
            // replaced by name.
            var rowData = dataGridRow.RowData ?? new IssueRow();
            var parameters = rowData.Parameters as IDictionary<string, object>;
            for (var i = 0; i < issueParams.Length; i++)
            {
                var issueParam = issueParams[i];
                object value;
                var ok = dataGridRow.Parameters.TryGetValue(issueParam.ParameterType, out value);
                // When a parameter is missing, the default is used, and GetIssueParams sets that
                // default to null for every type.
                if (!ok)
                    value = issueParam.DefaultValue;
                   parameters[issueParam.Name] = issueParam.CreateCell(value, null);
            }
            dataGridRow.UpdateRow(rowData);
        }

        class IssueParameterCell: ColumnBase2
        {
            public IssueParameterType ParameterType { get; private set; }

            public IssueParameterCell(string name, IssueParameterType key, object defaultValue, string columnSettingKey, CellType cellType):base(name, defaultValue, columnSettingKey, cellType)
            {
                ParameterType = key;
            }
        }

        private IssueParameterCell[] GetIssueParams(HashSet<IssueParameterType> issueParameters)
        {
            return issueParameters.Select(p =>
            {
                string columnSettingKey = null;
                CellType cellType;
                // Only FromURL gets the URL visibility setting key and a Long cell. Every other
                // type becomes a String cell with no setting key.
                if (new [] {IssueParameterType.FromURL }.Contains(p))
                {
                    columnSettingKey = Resources.CellValue.UrlsColumnsVisibility;
                    cellType = CellType.Long;
                }
                else
                    cellType = CellType.String;
                // The column name is the enum member's name, which is the key UpdateRow writes
                // into the row.
                return new IssueParameterCell(p.ToString(), p, null, columnSettingKey, cellType);
            }).ToArray();
        }
    }
}
