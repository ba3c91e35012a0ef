using RobotsTxt;

namespace Scanning
{
	internal static class InstanceHolder233
	{
		public static bool? Invoke(Robots robots, string userAgent, string path)
		{
			return robots.IsPathAllowed(userAgent, path).IsAllowed;
		}
	}
}
