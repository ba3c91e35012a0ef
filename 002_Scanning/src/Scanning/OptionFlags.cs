/*
 * Flags enumeration in which some members are combinations: Option3 = 1|2, Option5 = 1|4, Option6
 * = 2|4.
 */
using System;

namespace Scanning
{
    [Flags]
    enum OptionFlags
    {
        /// <summary>
        /// All = 7 = 1|2|4, so it leaves out Option16 through Option128.
        /// </summary>
        All = 7,
        None = 0,
        Option1 = 1,
        Option2 = 2,
        Option3 = 3,
        Option4 = 4,
        Option5 = 5,
        Option6 = 6,
        Option16 = 16,
        Option32 = 32,
        Option64 = 64,
        Option128 = 128
    }
}
