/*
 * Holds a two-argument selector function alongside a NamedValue display name and name.
 */
#region

using System;

#endregion

namespace Scanning {
  internal sealed class BinarySelectorHolder<T1, T2, TResult> : NamedValue {
    public Func<T1, T2, TResult> Selector {
      get;
      set;
    }
  }
}
