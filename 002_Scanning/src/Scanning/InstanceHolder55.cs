using Microsoft.Win32;

namespace Scanning
{
	internal static class InstanceHolder55
	{
		public static void a(FileDialog dialog, string filter)
		{
			dialog.Filter = filter;
		}
	}
}
