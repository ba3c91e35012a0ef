using System.Collections.Generic;
using RobotsTxt;

namespace Scanning
{
	internal static class InstanceHolder459
	{
		public static List<Sitemap> a(Robots robots)
		{
			return robots.Sitemaps;
		}
	}
}
