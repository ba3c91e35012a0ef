/*
 * Returns the dispatcher of the given WPF application.
 */
using System.Windows;
using System.Windows.Threading;

namespace Scanning
{
	internal static class NetLoader
	{
		public static Dispatcher a(Application application)
		{
			return application.Dispatcher;
		}
	}
}
