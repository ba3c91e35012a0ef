/*
 * Maps a redirect parameter type to its default value, returned as object.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface IRedirectDefaultValueProvider
    {
        object GetDefaultValue(RedirectParameterType parameterType);
    }
}
