using System;

namespace Scanning
{
	internal static class InstanceHolder468
	{
		public static Uri a(string sitemap)
		{
			return WebHelper.ParseUriOrNull(sitemap);
		}
	}
}
