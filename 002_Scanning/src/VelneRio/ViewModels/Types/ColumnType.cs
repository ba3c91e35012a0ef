namespace VelneRio.ViewModels.Types
{
    /// <summary>
    /// How a column is rendered, as plain text or as a link.
    /// SetColumnKind in LinksViewModel only ever returns Text or LinkText.
    /// </summary>
    public enum ColumnType
    {
        Text,
        LinkText,
        HyperLinkText,
        ImageLinkText,
        WebFile,
        Icon,
        SERPInfo
    }
}
