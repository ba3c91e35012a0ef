/*
 * Pairs a tab type with a display title looked up in the resource strings.
 */
namespace Scanning
{
	internal sealed class LocalizedTabType : TitledItem<VelneRio.Models.Types.TabType>
	{
		public LocalizedTabType(VelneRio.Models.Types.TabType tabType)
		{
			Item = tabType;
			// The key is a StringTable prefix plus the enum's name, and a missing key yields a
			// null title.
			Title = VelneRio.Properties.Resources.ResourceManager.GetString(StringTable.a(1392) + tabType);
		}
	}
}
