/*
 * Supplies a default for a header parameter type: zero for Position and Length, and null for every
 * other type.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed class DefaultValueProvider : IHeaderDefaultValueProvider
    {
        public object GetDefaultValue(HeaderParameterType headerParameterType)
        {
            switch (headerParameterType)
            {
                case HeaderParameterType.Position:
                case HeaderParameterType.Length:
                    return 0;
                default:
                    return null;
            }
        }
    }
}
