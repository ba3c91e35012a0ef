using System;

namespace Scanning
{
	internal static class UnitMonitor
	{
		public static string a(Uri uri)
		{
			return uri.Scheme;
		}
	}
}
