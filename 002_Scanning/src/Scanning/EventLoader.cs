using System;

namespace Scanning
{
	internal static class EventLoader
	{
		public static string a(Func<string> text)
		{
			return text();
		}
	}
}
