#region

using System;
using System.Collections.Generic;
using System.Linq;
using FontAwesome.WPF;
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs.CustomList;

#endregion

namespace Scanning {
  internal sealed class ShowUrlsDialogModel : DialogViewModel {
    public FontAwesomeIcon WindowIcon { get; private set; }

    public string WindowTitle { get; private set; }

    public List<NumberedUrl> URLs { get; private set; }

    public void Initialize(List<string> urls, ShowUrlsType showUrlsType) {
      if (urls == null) {
        throw new ArgumentNullException(StringTable.a(546));
      }

      WindowIcon = GetWindowIcon(showUrlsType);
      // The resource key comes from formatting the enum name into the string from
      // StringTable.a(10221); if no resource has that key, the title is null.
      WindowTitle = Resources.ResourceManager.GetString(string.Format(StringTable.a(10221), showUrlsType));
      var position = 0;
      // Pre-increment numbers the URLs from 1, so [a, b] becomes (1, a), (2, b); ToList runs the
      // query at once.
      URLs = urls.Select(url => new NumberedUrl(++position, url)).ToList();
    }

    private FontAwesomeIcon GetWindowIcon(ShowUrlsType showUrlsType) {
      switch (showUrlsType) {
        case ShowUrlsType.Added:
          return FontAwesomeIcon.PlusCircle;
        case ShowUrlsType.Deleted:
          return FontAwesomeIcon.Trash;
        case ShowUrlsType.Duplicated:
          return FontAwesomeIcon.Copy;
        case ShowUrlsType.Wrong:
          return FontAwesomeIcon.Warning;
        default:
          throw new ArgumentOutOfRangeException(nameof(showUrlsType), string.Format(StringTable.a(10184), showUrlsType));
      }
    }
  }
}
