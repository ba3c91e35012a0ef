using System;

namespace Scanning
{
	internal static class EventMonitor
	{
		public static Exception Instance(string message)
		{
			return new Exception(message);
		}
	}
}
