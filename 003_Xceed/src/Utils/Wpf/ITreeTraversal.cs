using System.Collections.Generic;
using System.Windows;

namespace Xceed.Utils.Wpf
{
  // Interface implemented by anything capable of traversing a tree
  internal interface ITreeTraversal
  {
    /// <summary>
    /// The tree node this traversal currently rests on, as a DependencyObject.
    /// </summary>
    DependencyObject Current { get; }

    bool MoveNext();
    void VisitNodes( IEnumerable<DependencyObject> nodes );
  }
}
