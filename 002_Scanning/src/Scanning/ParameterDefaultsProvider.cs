/*
 * Supplies default values for canonical-chain parameters: Position defaults to 0, and every other
 * type defaults to null.
 */
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class ParameterDefaultsProvider : ICanonicalChainDefaultValueProvider
    {
        public object GetDefaultValue(CanonicalChainParameterType parameterType)
        {
            if (parameterType == CanonicalChainParameterType.Position)
            {
                return 0;
            }

            return null;
        }
    }
}
