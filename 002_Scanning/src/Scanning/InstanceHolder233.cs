using VelbeZa;

namespace Scanning
{
	internal static class InstanceHolder233
	{
		public static bool? Invoke(IRobotsTxt robots, string userAgent, string path)
		{
			return robots?.IsPathAllowed(userAgent, path).IsAllowed;
		}
	}
}
