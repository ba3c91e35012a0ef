using System;

namespace NP.Utility
{
	internal static class URLHelpers
	{
		/// <summary>
		/// The address without its fragment and default port, with the scheme and host in lower
		/// case, so that two spellings of one address compare equal.
		/// </summary>
		public static string GetCanonical(Uri uri)
		{
			return uri.GetComponents(UriComponents.HttpRequestUrl, UriFormat.UriEscaped);
		}
	}
}
