/*
 * Normalizes paths through System.Uri so rule paths and queried paths compare in one escaped form;
 * unparsable input comes back only trimmed.
 */
namespace VelbeZa
{
	using System;

	static class PathHelper
	{
		public static string CanonicalizePath(string path)
		{
			path = path?.Trim();
			if (string.IsNullOrEmpty(path))
			{
				return string.Empty;
			}

			// Handle Punycode and normalize to "%XY" format
			try
			{
				if (path[0] == '/')
				{
					return GetUri("https://robots.example" + path).PathAndQuery;
				}
				else
				{
					// A relative path gets a slash for parsing, removed again afterwards.
					return GetUri("https://robots.example/" + path).PathAndQuery.Substring(1);
				}
			}
			catch (Exception) { } // Ignore invalid paths
			return path;
		}

		private static Uri GetUri(string url)
		{
			if (url.IndexOf('%') != -1)
			{
				url = new Uri(url).ToString();
			}
			return new Uri(url);
		}
	}
}
