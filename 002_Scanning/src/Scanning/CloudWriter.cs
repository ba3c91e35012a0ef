using System;

namespace Scanning
{
	internal static class CloudWriter
	{
		public static string a(Uri uri)
		{
			return uri.ToString();
		}
	}
}
