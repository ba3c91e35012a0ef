/*
 * Holds one release entry: its date, version and list of change lines.
 */
using System;

namespace Scanning
{
    internal sealed class ReleaseNote
    {
        public DateTime Date { get; set; }
        public Version Version { get; set; }
        public string[] Changes { get; set; }
    }
}
