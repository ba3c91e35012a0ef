/*
 * Gives a default value and ParameterColumn information for a ParameterType.
 */
using VelneRio.Models.Types;

namespace Scanning
{
    interface IParameterInfoProvider
    {
        object GetDefaultValue(ParameterType parameter);

        ParameterColumn GetInfo(ParameterType type);
    }
}
