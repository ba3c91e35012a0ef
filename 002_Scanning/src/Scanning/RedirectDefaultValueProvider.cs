/*
 * Supplies a default redirect cell value: zero for Position, and null for every other parameter
 * type.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class RedirectDefaultValueProvider : IRedirectDefaultValueProvider
    {
        public object GetDefaultValue(RedirectParameterType parameterType)
        {
            return (parameterType != RedirectParameterType.Position) ? null : (object)0;
        }
    }
}
