using System;
using System.Threading;

namespace VelneRio
{
	/// <summary>
	/// A named mutex shared by every process of the user's session; IsLocked tells whether this
	/// instance holds it.
	/// </summary>
	internal sealed class SystemWideSemaphore : IDisposable
	{
		private readonly Mutex _mutex;

		public bool IsLocked { get; }

		public SystemWideSemaphore(string name)
		{
			_mutex = new Mutex(true, name, out bool createdNew);
			IsLocked = createdNew;
		}

		public void Dispose()
		{
			if (IsLocked)
				_mutex.ReleaseMutex();
			_mutex.Dispose();
		}
	}
}
