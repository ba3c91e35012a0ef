namespace Scanning
{
	/// <summary>
	/// The build hides its own strings behind ids. This class decodes none of them and holds no
	/// table: each id stands for a token made from the id alone, the same id giving the same token.
	/// </summary>
	internal static class StringTable
	{
		public static string a(int id)
		{
			return "#" + id;
		}

		public static string Get(int id)
		{
			return a(id);
		}
	}
}
