using System;

namespace Scanning
{
	internal static class InstanceHolder92
	{
		public static string a(Uri uri)
		{
			return uri.GetLeftPart(UriPartial.Authority);
		}
	}
}
