using System;

namespace Scanning
{
	internal static class PathRouter
	{
		public static DateTime a()
		{
			return DateTime.Now;
		}
	}
}
