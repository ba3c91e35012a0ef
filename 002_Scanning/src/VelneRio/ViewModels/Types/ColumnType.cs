namespace VelneRio.ViewModels.Types
{
    /// <summary>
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
