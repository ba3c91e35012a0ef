using System.Threading;

namespace VelneRio
{
	internal static class ThreadRef
	{
		/// <summary>
		/// Names the current thread, once: a thread's name cannot be changed after it is set.
		/// </summary>
		public static void SetCurrent(string name)
		{
			if (Thread.CurrentThread.Name == null)
				Thread.CurrentThread.Name = name;
		}
	}
}
