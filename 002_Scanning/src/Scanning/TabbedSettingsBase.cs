using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VelneRio.Properties;

namespace Scanning
{
  /// <summary>
  /// Abstract settings dialog view model.
  /// </summary>
  internal abstract partial class TabbedSettingsBase : DialogViewModel
  {
    #region Abstract

    /// <summary>
    /// When implemented in a derived class gets <see cref="SettingsTab"/>.
    /// </summary>
    /// <returns>The list of <see cref="SettingsTab"/>.</returns>
    protected abstract List<SettingsTab> GetTabs();

    #endregion

    #region Commands

    /// <summary>
    /// Save command, applies all settings to view model.
    /// </summary>
    /// <value>The save command.</value>
    public ICommand SaveCommand { get; protected set; }

    /// <summary>
    /// Reset command, resets the item settings to default values.
    /// </summary>
    /// <value>The reset command.</value>
    public ICommand ResetCommand { get; private set; }

    #endregion

    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="TabbedSettingsBase"/> class.
    /// </summary>
    protected TabbedSettingsBase()
    {
      // Save button
      SaveCommand = new RelayCommand(Save);
      // Reset button
      ResetCommand = new RelayCommand(Reset, ReSettable);
    }

    #endregion

    #region

    /// <summary>
    /// Sets the specified type key.
    /// </summary>
    /// <param name="newTypeKey">The new type key.</param>
    protected void SelectTab(object newTypeKey)
    {
      // The key is stored before the lookup because IsCurrent compares against _currentTypeKey.
      _currentTypeKey = newTypeKey;
      // Tabs are created once, on the first selection, and reused for every later tab switch.
      if (_tabs == null)
        _tabs = GetTabs();

      // Single throws unless exactly one tab has the given TypeKey, so keys must be unique and the
      // selected key must exist.
      _currentTabModel = _tabs.Single(IsCurrent);

      RunDefaultAction();
    }

    private void Reset(object p)
    {
      var modelView = _currentTabModel;
      if (modelView == null)
        throw new InvalidOperationException("Set the type before use.");

      // Asks the user to confirm with the tab name in the message; the tab is reset only if the
      // call returns true.
      if (!((DialogViewModel2)this).OnPropertyChanged(String.Format(Resources.Confirm_Settings_TextFormat_Reset, _currentTabModel.GetTabName())))
        return;

      _currentTabModel.Reset();
    }

    // ReSharper disable UnusedParameter.Local
    private void Save(object p)
    {
      DialogResult = true;
    }

    private bool ReSettable(object p)
    {
      // Reset is disabled until a tab is selected and whenever the selected tab does not support
      // resetting.
      return _currentTabModel != null && _currentTabModel.IsResettable;
    }

    // ReSharper restore UnusedParameter.Local
    private bool IsCurrent(SettingsTab x)
    {
      // object.Equals handles null keys and uses value equality, so boxed enum or string keys
      // match by value.
      return object.Equals(x.TypeKey, _currentTypeKey);
    }

    #endregion

    #region

    private object _currentTypeKey;
    private SettingsTab _currentTabModel;
    private List<SettingsTab> _tabs;

    #endregion
  }
}
