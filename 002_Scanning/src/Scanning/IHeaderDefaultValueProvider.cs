/*
 * Maps a header parameter type to its default value, returned as object.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface IHeaderDefaultValueProvider
    {
        object GetDefaultValue(HeaderParameterType headerParameterType);
    }
}
