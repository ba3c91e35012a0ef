#region

#endregion

namespace Scanning {
  /// <summary>
  /// Pairs a display name with a key; ToString returns the display name so list controls show it.
  /// </summary>
  internal abstract class NamedValue {
    public string DisplayName { get; set; }

    public string Name { get; set; }

    public override string ToString() {
      return DisplayName;
    }
  }
}
