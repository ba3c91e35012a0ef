#region

using VelneRio.Models.Types;
using VelneRio.Properties;
using Scanning;

#endregion

namespace VelneRio.ViewModels.Common.Settings {
  internal sealed class CrawlingModeItem : TitledItem<ScanType> {
    public CrawlingModeItem(ScanType item) {
      Item = item;
      // The resource key follows the enum name, so each ScanType value needs a
      // CrawlingMode_ListBoxItem_ entry or the title is null.
      Title = Resources.ResourceManager.GetString($"CrawlingMode_ListBoxItem_{item}");
    }
  }
}
