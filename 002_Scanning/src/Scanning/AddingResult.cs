using System.Collections.Generic;
using System.Linq;

namespace Scanning
{
    /// <summary>
    /// What a change of the custom URL list did: the addresses added, the duplicates and the
    /// invalid lines dropped, and the addresses deleted. A list that was not filled is null.
    /// </summary>
    internal sealed class AddingResult
    {
        public List<string> AddedNewURLs { get; set; }

        public List<string> DuplicatesURLs { get; set; }

        public List<string> NotValid { get; set; }

        public List<string> DeletedURLs { get; set; }

        public bool HasResults()
        {
            return new[] { AddedNewURLs, DuplicatesURLs, NotValid, DeletedURLs }.Any(urls => urls != null && urls.Count > 0);
        }
    }
}
