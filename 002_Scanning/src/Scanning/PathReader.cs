namespace Scanning
{
	internal static class PathReader
	{
		public static bool a(string text)
		{
			return string.IsNullOrWhiteSpace(text);
		}
	}
}
