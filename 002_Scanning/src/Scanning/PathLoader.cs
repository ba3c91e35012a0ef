using System;

namespace Scanning
{
	internal static class PathLoader
	{
		public static Uri ParseUrlString(string url)
		{
			return new Uri(url);
		}
	}
}
