using System;

namespace Scanning
{
	internal static class TaskMonitor
	{
		public static string a(Uri uri)
		{
			return uri.Host;
		}
	}
}
