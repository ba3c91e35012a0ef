namespace Scanning
{
	internal static class InstanceHolder121
	{
		public static string a(string text)
		{
			return text.ToLower();
		}
	}
}
