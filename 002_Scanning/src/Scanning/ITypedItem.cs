/*
 * Exposes an item's kind as a plain System.Enum, so any enum type can be returned.
 */
using System;

namespace Scanning
{
    interface ITypedItem
    {
        Enum Type { get; }
    }
}
