using System.Windows;
using VelneRio.Models.Types;
using VelneRio.Utils;

namespace Scanning
{
    /// <summary>
    /// A column of a result table: its name, which is the key of its cell in a row's Parameters;
    /// the value shown when a row lacks the parameter; and how a value becomes a cell.
    /// </summary>
    internal abstract class ColumnBase2
    {
        public string Name { get; }

        public object DefaultValue { get; }

        /// <summary>
        /// The number format of the column's cells; values that are not numbers ignore it.
        /// </summary>
        public string Format { get; }

        public CellType CellType { get; }

        protected ColumnBase2(string name, object defaultValue, string format, CellType cellType)
        {
            Name = name;
            DefaultValue = defaultValue;
            Format = format;
            CellType = cellType;
        }

        public StyledCell CreateCell(object value, Style style)
        {
            return new StyledCell(value, style, Format);
        }
    }
}
