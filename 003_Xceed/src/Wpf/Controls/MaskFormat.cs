/*
 * Four mask formats; IncludePromptAndLiterals (3) equals IncludeLiterals | IncludePrompt
 * numerically.
 */
namespace Xceed.Wpf.Controls
{
  public enum MaskFormat
  {
    ExcludePromptAndLiterals = 0,
    IncludeLiterals = 1,
    IncludePrompt = 2,
    IncludePromptAndLiterals = 3
  }
}
