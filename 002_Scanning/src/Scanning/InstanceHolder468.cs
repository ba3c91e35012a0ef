using System;

namespace Scanning
{
	internal static class InstanceHolder468
	{
		public static Uri a(RobotsTxt.Sitemap sitemap)
		{
			return sitemap.Url;
		}
	}
}
