/*
 * Returns the version recorded in the executing assembly's name.
 */
using System;
using System.Reflection;

namespace VelneRio.Core
{
	internal static class BuildHelper
	{
		public static Version GetVersion()
		{
			return Assembly.GetExecutingAssembly().GetName().Version;
		}
	}
}
