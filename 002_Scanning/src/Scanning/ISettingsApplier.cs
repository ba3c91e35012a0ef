/*
 * Applies settings or project parameters. Both methods take an optional list of updated
 * ParameterType values that defaults to null.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ISettingsApplier
    {
        void ApplySettings(List<ParameterType> requiredUpdated = null);

        void ApplyProjectParameters(HashSet<ParameterType> parameters, List<ParameterType> requiredUpdated = null);
    }
}
