/*
 * Exposes an IsActive flag and accepts a URL through AddURL, which returns a bool.
 */
namespace Scanning
{
    interface IUrlQueueState
    {
        bool IsActive { get; }

        bool AddURL(string url);
    }
}
