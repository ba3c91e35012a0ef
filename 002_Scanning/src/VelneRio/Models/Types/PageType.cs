/*
 * Bit-flag page kinds in which each member after None owns one bit, so HTML|GZIP equals 260.
 */
using System;

namespace VelneRio.Models.Types {
    [Flags]
    enum PageType {
        None = 0,
        Unknown = 1,
        Redirect = 1 << 1,
        HTML = 1 << 2,
        PlainText = 1 << 3,
        Image = 1 << 4,
        Javascript = 1 << 5,
        CSS = 1 << 6,
        XML = 1 << 7,
        GZIP = 1 << 8
    }
}
