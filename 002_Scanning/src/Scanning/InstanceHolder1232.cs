using System.Collections.Generic;
using VelneRio.Models.Scan;

namespace Scanning
{
	internal static class InstanceHolder1232
	{
		public static AnchorLink[] a(List<AnchorLink> links)
		{
			return links.ToArray();
		}
	}
}
