using System.Windows;
using VelneRio.Properties;
using Scanning;

namespace VelneRio.ViewModels.Dialogs.XMLSitemap
{
  /// <summary>
  /// The xml sitemap issue item
  /// </summary>
  internal sealed class SitemapIssueItem : ObservableViewModel
  {
    #region Properties

    /// <summary>
    /// Gets the number of occurrence of the issue.
    /// </summary>
    /// <value>
    /// The number of occurrence of the issue.
    /// </value>
    public int Count
    {
      get { return _count; }
      set { SetProperty(ref _count, value); }
    }

    /// <summary>
    /// Gets the issue text.
    /// </summary>
    /// <value>
    /// The issue text.
    /// </value>
    public string Text
    {
      get { return _text; }
      set { SetProperty(ref _text, value); }
    }

    /// <summary>
    /// Gets the issue text for tooltip.
    /// </summary>
    /// <value>
    /// The issue text.
    /// </value>
    public string Info
    {
      get { return _info; }
      set { SetProperty(ref _info, value); }
    }

    /// <summary>
    /// Gets the error info.
    /// </summary>
    /// <value>
    /// The error info.
    /// </value>
    public SitemapIssueRecord ErrorInfo { get; private set; }

    /// <summary>
    /// Gets the style of issue.
    /// </summary>
    /// <value>
    /// The style of issue.
    /// </value>
    public Style Style { get; private set; }

    #endregion

    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="SitemapIssueItem"/> class.
    /// </summary>
    /// <param name="errorInfo">The error information.</param>
    /// <param name="style">The style.</param>
    public SitemapIssueItem(SitemapIssueRecord errorInfo, Style style)
    {
      // ErrorInfo must be set before ApplyText, which reads ErrorInfo.Error to build the resource
      // key; a null errorInfo would throw there.
      ErrorInfo = errorInfo;
      Style = style;
      ApplyText();
    }

    #endregion

    #region Private

    private void ApplyText()
    {
      // For an Error value E the keys are "SitemapIssue_E" for the text and "SitemapIssue_E_Info"
      // for the tooltip, so every new error value needs both resource entries or falls back to
      // whatever GetStringOrDefault returns.
      string resourceKey = "SitemapIssue_" + ErrorInfo.Error;
      Text = Resources.ResourceManager.GetStringOrDefault(resourceKey);
      Info = Resources.ResourceManager.GetStringOrDefault(resourceKey + "_Info");
    }

    #endregion

    #region

    private int _count;
    private string _text;
    private string _info;

    #endregion
  }
}
