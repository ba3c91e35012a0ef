/*
 * Immutable record of a queued address and its depth, both fixed at construction.
 */
using System;

namespace VelneRio.Models.Scan
{
    class Link
    {
        public Link(string url, int depth)
        {
            Url = url;
            Depth = depth;
        }

        public String Url { get; private set; }
        public int Depth { get; private set; }
    }
}
