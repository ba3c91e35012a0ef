namespace Xceed.Utils.Wpf
{
  // Interface implemented by anything capable of creating an ITreeTraversal
  internal interface ITreeTraversalStrategy
  {
    /// <summary>
    /// Returns an ITreeTraversal, so callers never name the concrete traversal type.
    /// </summary>
    ITreeTraversal Create();
  }
}
