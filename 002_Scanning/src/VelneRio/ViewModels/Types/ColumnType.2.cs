namespace VelneRio.ViewModels.Types {
    /// <summary>
    /// How a column is rendered, as plain text or as a link.
    /// </summary>
    enum ColumnType {
        Text,
        LinkText
    }
}
