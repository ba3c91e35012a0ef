using System;
using System.Windows.Threading;

namespace Scanning
{
	internal static class ZoneWriter
	{
		public static void a(Dispatcher dispatcher, Action action)
		{
			dispatcher.Invoke(action);
		}
	}
}
