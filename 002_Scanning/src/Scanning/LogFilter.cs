using System;

namespace Scanning
{
	internal static class LogFilter
	{
		public static string a(string prefix, Enum value)
		{
			return prefix + value;
		}
	}
}
