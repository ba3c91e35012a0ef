using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    /// <summary>
    /// A scanned page by its address without the fragment, as link targets are looked up. Flag
    /// tells that the page's own address had a fragment, so among pages sharing an address the
    /// one without is kept.
    /// </summary>
    internal sealed class ScanEntry
    {
        public ScanItemModel ScanItem { get; }

        public string URL { get; }

        public bool Flag { get; }

        public ScanEntry(ScanItemModel scanItem)
        {
            ScanItem = scanItem;
            var url = (string)scanItem.Params[ParameterType.URL];
            URL = WebHelper.TrimAnchor(url);
            Flag = URL != url;
        }
    }
}
