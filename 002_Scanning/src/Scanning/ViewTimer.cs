using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Scanning
{
	internal static class ViewTimer
	{
		public static JsonConverter Create()
		{
			return new StringEnumConverter();
		}
	}
}
