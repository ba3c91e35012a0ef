namespace Scanning
{
	internal static class DataMonitor
	{
		public static string Invoke(string pingUrl, string url)
		{
			return string.Concat(pingUrl, url);
		}
	}
}
