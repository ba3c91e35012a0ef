using System.Diagnostics;

namespace Scanning
{
	internal static class FileOpener
	{
		public static void Open(string path)
		{
			Process.Start(path);
		}
	}
}
