/*
 * Turns an integer status code into a string.
 */
namespace Scanning
{
    interface IStatusCodeTextProvider
    {
        string GetText(int statusCode);
    }
}
