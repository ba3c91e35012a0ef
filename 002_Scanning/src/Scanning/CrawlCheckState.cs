using System;
using System.Windows;

namespace Scanning
{
  /// <summary>
  /// View model of the menu item.
  /// </summary>
  internal sealed class CrawlCheckState : ObservableViewModel
  {
    #region Event

    /// <summary>
    /// Raised only when the checked state actually changes through the IsChecked setter or
    /// SetChecked with isUpdateVerify true, so code that sets many items at once can pass false and
    /// avoid a flood of notifications.
    /// </summary>
    public event Action CheckStateChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <value>
    /// The title.
    /// </value>
    public string SearchEngine { get; private set; }

    /// <summary>
    /// Gets the website address.
    /// </summary>
    /// <value>
    /// The website address.
    /// </value>
    public string Url { get; private set; }

    /// <summary>
    /// Gets the Robots User-Agent.
    /// </summary>
    /// <value>
    /// The Robots User-Agent.
    /// </value>
    public string RobotsUserAgent { get; private set; }

    /// <summary>
    /// Gets the checked state of checkbox.
    /// </summary>
    /// <value>
    /// The checked state of checkbox.
    /// </value>
    public bool? IsChecked
    {
      get { return _isChecked; }
      // Binding writes go through SetChecked with isUpdateVerify true, so a user click always
      // notifies listeners of CheckStateChanged.
      set { SetChecked(value, true); }
    }

    /// <summary>
    /// Gets the In robots state of checkbox.
    /// </summary>
    /// <value>
    /// The Robots state of checkbox.
    /// </value>
    public bool? InRobots
    {
      get { return _inRobots; }
      set { SetProperty(ref _inRobots, value); }
    }

    /// <summary>
    /// Gets the is sended state of checkbox.
    /// </summary>
    /// <value>
    /// The status state of the checkbox.
    /// </value>
    public bool? IsSended
    {
      get { return _isSended; }
      set { SetProperty(ref _isSended, value); }
    }

    #endregion

    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="CrawlCheckState"/> class.
    /// </summary>
    /// <param name="searchEngine">The title.</param>
    /// <param name="url">The website address.</param>
    /// <param name="robotsUserAgent">The Robots User-Agent.</param>
    public CrawlCheckState(string searchEngine, string url, string robotsUserAgent)
    {
      SearchEngine = searchEngine;
      Url = url;
      RobotsUserAgent = robotsUserAgent;
    }

    #endregion

    #region

    /// <summary>
    /// Sets the checked state of the checkbox.
    /// </summary>
    /// <param name="value">The checked state of the checkbox.</param>
    /// <param name="isUpdateVerify">Value, which indicates whether the need to check the status of all checkboxes.</param>
    public void SetChecked(bool? value, bool isUpdateVerify = false)
    {
      // Setting the same value, including null to null, returns early so neither property change
      // nor CheckStateChanged fires.
      if (_isChecked == value)
        return;

      SetProperty(ref _isChecked, value);

      if (isUpdateVerify)
      {
        // The handler is copied to a local so an unsubscribe on another thread between the null
        // check and the call cannot cause a null invocation.
        var handler = CheckStateChanged;
        if (handler != null)
          handler();
      }
    }

    #endregion

    #region

    private bool? _isChecked;
    private bool? _inRobots;
    private bool? _isSended;

    #endregion
  }
}
