using System;

namespace Scanning
{
	internal static class HostReader
	{
		public static Exception a(string message)
		{
			return new Exception(message);
		}
	}
}
