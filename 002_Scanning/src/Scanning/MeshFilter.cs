using System.Resources;

namespace Scanning
{
	internal static class MeshFilter
	{
		public static string a(ResourceManager resources, string name)
		{
			return resources.GetString(name);
		}
	}
}
