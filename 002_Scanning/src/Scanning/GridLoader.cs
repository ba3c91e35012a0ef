using System.Windows;

namespace Scanning
{
	internal static class GridLoader
	{
		public static Application a()
		{
			return Application.Current;
		}
	}
}
