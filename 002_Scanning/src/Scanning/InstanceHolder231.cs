using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
	internal static class InstanceHolder231
	{
		public static object a(Dictionary<ParameterType, object> parameters, ParameterType type)
		{
			return parameters[type];
		}
	}
}
