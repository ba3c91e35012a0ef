namespace Scanning
{
  /// <summary>
  /// Abstract view model of settings tab.
  /// </summary>
  internal abstract class SettingsTab : DialogViewModel
  {
    #region Abstract

    /// <summary>
    /// When overridden in a derived class gets type key.
    /// </summary>
    /// <value>
    /// The type key.
    /// </value>
    public abstract object TypeKey { get; }

    /// <summary>
    /// When overridden in a derived class gets value, that indicates whether the model support resetting settings.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the instance is resettable; otherwise, <c>false</c>.
    /// </value>
    public abstract bool IsResettable { get; }

    /// <summary>
    /// When overridden in a derived class gets tab name.
    /// </summary>
    /// <returns>
    /// A string that represents this instance.
    /// </returns>
    public abstract string GetTabName();

    #endregion

    #region Public

    /// <summary>
    /// When overridden in a derived class resets the tab settings.
    /// </summary>
    public virtual void Reset()
    {
    }

    #endregion
  }
}
