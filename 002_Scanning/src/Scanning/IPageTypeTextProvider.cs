/*
 * Turns a PageType value into a string.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface IPageTypeTextProvider
    {
        string GetText(PageType type);
    }
}
