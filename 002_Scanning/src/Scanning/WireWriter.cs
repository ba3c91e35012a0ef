using System.Windows;
using System.Windows.Threading;

namespace Scanning
{
	internal static class WireWriter
	{
		public static Dispatcher a()
		{
			return Application.Current.Dispatcher;
		}
	}
}
