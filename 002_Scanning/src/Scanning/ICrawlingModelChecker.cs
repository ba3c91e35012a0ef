/*
 * Checks a single PageScanResult and returns nothing.
 */
namespace Scanning
{
    interface ICrawlingModelChecker
    {
        void Check(PageScanResult crawlingModel);
    }
}
