/*
 * A URL entry with a get-only Location, a settable URL, and settable allowed and skipped flags.
 */
namespace Scanning
{
    interface IUrlEntry
    {
        string Location { get; }

        string URL { get; set; }

        bool IsAllowedURL { get; set; }

        bool IsSkipped { get; set; }
    }
}
