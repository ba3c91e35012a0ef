using System.Collections.Generic;

namespace VelneRio.Helpers
{
	internal static class DictionaryExtensions
	{
		/// <summary>
		/// Adds count to the key's value, starting from zero for a new key.
		/// </summary>
		public static void Increment(this Dictionary<string, int> dictionary, string key, int count)
		{
			dictionary.TryGetValue(key, out int value);
			dictionary[key] = value + count;
		}
	}
}
