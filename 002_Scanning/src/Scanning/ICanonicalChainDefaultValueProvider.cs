/*
 * Maps a canonical chain parameter type to its default value, returned untyped as object.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface ICanonicalChainDefaultValueProvider
    {
        object GetDefaultValue(CanonicalChainParameterType parameterType);
    }
}
