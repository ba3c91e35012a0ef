namespace Scanning
{
	/// <summary>
	/// A key and the items grouped under it.
	/// </summary>
	internal sealed class ItemGroup<TKey, TItems>
	{
		public TKey a { get; }
		public TItems b { get; }

		public ItemGroup(TKey key, TItems items)
		{
			a = key;
			b = items;
		}
	}
}
