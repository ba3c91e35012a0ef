using System;

namespace Scanning
{
	internal static class InstanceHolder12
	{
		public static Exception a(string message)
		{
			return new Exception(message);
		}
	}
}
