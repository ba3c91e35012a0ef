using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Types;

namespace VelneRio.Services.Files
{
    internal static class ParameterInfo
    {
        /// <summary>
        /// The columns of a links table for the scan parameter it lists: images have no link type,
        /// anchor text or rel, every other list has all columns.
        /// </summary>
        public static HashSet<LinkParameterType> GetLinkParameterTypes(ParameterType parameterType)
        {
            var types = new HashSet<LinkParameterType>(Enum.GetValues(typeof(LinkParameterType)).Cast<LinkParameterType>());
            if (parameterType == ParameterType.Images)
                types.ExceptWith(new[] { LinkParameterType.Type, LinkParameterType.Anchor, LinkParameterType.Rel });
            return types;
        }
    }
}
