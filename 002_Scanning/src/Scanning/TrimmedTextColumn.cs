using System.Windows;
using System.Windows.Controls;

namespace Scanning
{
    /// <summary>
    /// Представляет столбец <see cref="T:System.Windows.Controls.DataGrid"/> в <see cref="T:System.Windows.Controls.TextBlock"/> для отображения текста с обрезкой.
    /// </summary>
    internal sealed class TrimmedTextColumn : DataGridTextColumn
    {
        /// <summary>
        /// Создает визуальный объект в предоставленной ячейке таблицы данных.
        /// </summary>
        /// <param name="cell">Контейнер, для которого будет отображен визуальный объект.</param>
        /// <param name="dataItem">Элемент данных, отображаемый в ячейке.</param>
        /// <returns>Визуальный объект <see cref="T:System.Windows.FrameworkElement"/>.</returns>
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // Reuses the base TextBlock so that bindings and styling stay as the base column sets
            // them up. Only trimming is added.
            var textBlockExist = base.GenerateElement(cell, dataItem);
            var textBlock = (TextBlock) textBlockExist;
            textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            return textBlock;
        }
    }
}
