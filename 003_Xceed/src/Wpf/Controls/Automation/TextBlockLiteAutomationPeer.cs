using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace Xceed.Wpf.Controls.Automation
{
  /// <summary>
  /// Exposes a TextBlockLite as a text element. Unless a name is set on it, its text is its name,
  /// which is why TextBlockLite invalidates this peer when the text changes.
  /// </summary>
  internal class TextBlockLiteAutomationPeer : FrameworkElementAutomationPeer
  {
    public TextBlockLiteAutomationPeer( TextBlockLite owner )
      : base( owner )
    {
    }

    protected override AutomationControlType GetAutomationControlTypeCore()
    {
      return AutomationControlType.Text;
    }

    protected override string GetNameCore()
    {
      TextBlockLite owner = ( TextBlockLite )this.Owner;

      if( !string.IsNullOrEmpty( owner.Text )
        && ( DependencyPropertyHelper.GetValueSource( owner, AutomationProperties.NameProperty ).BaseValueSource == BaseValueSource.Default ) )
        return owner.Text;

      return base.GetNameCore();
    }
  }
}
