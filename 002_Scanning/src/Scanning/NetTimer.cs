using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
	internal static class NetTimer
	{
		public static int a(HashSet<ErrorType> errors)
		{
			return errors.Count;
		}
	}
}
