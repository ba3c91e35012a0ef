#region

using System;

#endregion

namespace Scanning {
  /// <summary>
  /// A named one-argument function, chosen by name in a list.
  /// </summary>
  internal sealed class SelectorHolder<T1, T2> : NamedValue {
    public Func<T1, T2> Selector {
      get;
      set;
    }
  }
}
