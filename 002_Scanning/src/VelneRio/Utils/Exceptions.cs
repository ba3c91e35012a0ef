/*
 * Holds one shared string constant, whose value is the name scanModel.
 */
namespace VelneRio.Utils
{
    internal static class Exceptions
    {
        public const string ScanModelBridgeIsNull = "scanModel";
    }
}
