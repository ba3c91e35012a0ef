namespace Scanning
{
    /// <summary>
    /// What an exported file holds, named in the file's suggested name.
    /// </summary>
    enum DownloadedDataType
    {
        SitemapUrls
    }
}
