using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
	internal static class InstanceHolder1172
	{
		public static void a(Dictionary<ParameterType, object> parameters, ParameterType type, object value)
		{
			parameters[type] = value;
		}
	}
}
