namespace Scanning
{
	internal static class InstanceHolder35
	{
		public static string a(string text)
		{
			return text.Trim();
		}
	}
}
