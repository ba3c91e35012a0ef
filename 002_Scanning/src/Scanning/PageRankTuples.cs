using System;

namespace Scanning
{
    /// <summary>
    /// A page and whether it has internal and external links to load.
    /// </summary>
    internal sealed class FlaggedLink<T1, T2, T3> : Tuple<T1, T2, T3>
    {
        public FlaggedLink(T1 item1, T2 item2, T3 item3) : base(item1, item2, item3)
        {
        }
    }

    /// <summary>
    /// A scanned page under its address.
    /// </summary>
    internal sealed class KeyedItem<T1, T2> : Tuple<T1, T2>
    {
        public KeyedItem(T1 item1, T2 item2) : base(item1, item2)
        {
        }
    }

    /// <summary>
    /// A link from a source page to a target page.
    /// </summary>
    internal sealed class LinkPairTuple<T1, T2> : Tuple<T1, T2>
    {
        public LinkPairTuple(T1 item1, T2 item2) : base(item1, item2)
        {
        }
    }
}
