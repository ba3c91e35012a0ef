#region

#endregion

namespace Scanning {
  /// <summary>
  /// An immutable row pairing a 1-based position with its URL for display.
  /// </summary>
  internal sealed class NumberedUrl {
    public NumberedUrl(int position, string url) {
      Position = position;
      URL = url;
    }

    public int Position { get; private set; }

    public string URL { get; private set; }
  }
}
