namespace Scanning
{
	internal static class TaskTimer
	{
		public static bool a(string first, string second)
		{
			return first == second;
		}
	}
}
