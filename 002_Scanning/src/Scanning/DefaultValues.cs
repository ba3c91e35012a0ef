/*
 * Supplies default values through static read-only properties. One returns a scan-type array
 * holding only CustomList. Ten others return strings looked up in StringTable by fixed indices.
 * Every getter computes its value on each read and caches nothing.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    internal static class DefaultValues
    {
        public static ScanType[] DefaultScanTypes
        {
            get
            {
                // A new array is built on every read, so a caller that changes its copy leaves the
                // default unchanged for all later readers.
                return new[] {ScanType.CustomList};
            }
        }

        public static string LookupText01
        {
            get
            {
                // Each read calls StringTable.Get again with the same index, so repeated reads
                // return whatever the table yields at that moment.
                return StringTable.Get(60076);
            }
        }

        public static string LookupText02
        {
            get
            {
                return StringTable.Get(60088);
            }
        }

        public static string LookupText03
        {
            get
            {
                return StringTable.Get(60042);
            }
        }

        public static string LookupText04
        {
            get
            {
                return StringTable.Get(60008);
            }
        }

        public static string LookupText05
        {
            get
            {
                return StringTable.Get(60019);
            }
        }

        public static string LookupText06
        {
            get
            {
                return StringTable.Get(60027);
            }
        }
        
        public static string LookupText07
        {
            get
            {
                return StringTable.Get(59980);
            }
        }

        public static string LookupText08
        {
            get
            {
                return StringTable.Get(59986);
            }
        }

        public static string LookupText09
        {
            get
            {
                return StringTable.Get(59949);
            }
        }
        
        public static string LookupText10
        {
            get
            {
                return StringTable.Get(59964);
            }
        }
    }
}
