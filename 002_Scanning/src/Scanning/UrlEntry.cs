namespace Scanning
{
    /// <summary>
    /// A numbered address of a URL list.
    /// </summary>
    internal sealed class UrlEntry
    {
        public int Id { get; }

        public string URL { get; set; }

        public UrlEntry(int id, string url)
        {
            Id = id;
            URL = url;
        }
    }
}
