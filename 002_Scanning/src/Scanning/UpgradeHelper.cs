using System;

namespace VelneRio.Commands
{
	internal static class UpgradeHelper
	{
		/// <summary>
		/// True when the first version has reached the second; a missing first version has not.
		/// </summary>
		public static bool IsGreater(Version first, Version second)
		{
			return first != null && first >= second;
		}
	}
}
