using System;

namespace Scanning
{
	internal static class InstanceHolder232
	{
		public static string Invoke(Uri uri)
		{
			return uri.PathAndQuery;
		}
	}
}
