using System;

namespace Scanning
{
	/// <summary>
	/// Raises an event's delegate when it has subscribers.
	/// </summary>
	internal static class EventInvoker
	{
		public static void Raise(this Action action)
		{
			action?.Invoke();
		}

		public static void Raise<T>(this Action<T> action, T value)
		{
			action?.Invoke(value);
		}
	}
}
