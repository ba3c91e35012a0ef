/*
 * Maps a link parameter type to its default value, returned as object.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface ILinkDefaultValueProvider
    {
        object GetDefaultValue(LinkParameterType linkParameterType);
    }
}
