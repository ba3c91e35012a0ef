/*
 * Bundles one scanned item with the list of anchor links collected for it. Both references are
 * fixed by the constructor and cannot be replaced later, though the list itself can still be
 * changed.
 */
using System.Collections.Generic;
using VelneRio.Models.Scan;

namespace Scanning
{
    internal sealed class ScanItemLinks
    {
        private ScanItemModel _scanItem;
        private List<AnchorLink> _allAnchorLts;

        #region Props

        public ScanItemModel Item
        {
            get
            {
                return _scanItem;
            }

            private set
            {
                _scanItem = value;
            }
        }

        public List<AnchorLink> AnchorLinks
        {
            get
            {
                return _allAnchorLts;
            }

            private set
            {
                _allAnchorLts = value;
            }
        }

        #endregion

        /// <summary>
        /// Stores the given references as they are; null arguments are accepted and kept.
        /// </summary>
        public ScanItemLinks(ScanItemModel scanItem, List<AnchorLink> allAnchorLts)
        {
            this.Item = scanItem;

            this.AnchorLinks = allAnchorLts;
        }
    }
}
