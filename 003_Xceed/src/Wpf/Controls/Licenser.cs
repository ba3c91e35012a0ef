/*
 * Holds process-wide license state for the controls: the key set through LicenseKey, the license
 * object ControlsLicense.CreateLicense builds from it, and an unlock flag that makes VerifyLicense
 * return at once. The flag is set when the static constructor detects the WPF designer, or when
 * UnlockInDesignMode runs under a design-time LicenseManager.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Xceed.Utils.Exceptions;
using Xceed.Utils.Licensing;

namespace Xceed.Wpf.Controls
{
  public static class Licenser
  {
    #region LicenseKey Property

    public static string LicenseKey
    {
      get
      {
        return _licenseKey;
      }
      set
      {
        if( value == null )
          throw new System.ArgumentNullException( "LicenseKey" );

        // Once a license has come from the registry, assigning a key goes to
        // ThrowLicenseException, so the key has to be set in code before verification runs.
        if( ( _license != null ) && ( _license.IsFromRegistry ) )
          ThrowException.ThrowLicenseException( null, null, typeof( Licenser ).FullName + ".LicenseKey must be set to a valid license key in your code before the product is used.  Please refer to the Licensing topic in the documentation for specific instructions on how to avoid this exception." );

        // The key is stored only after CreateLicense returns, so a failing call leaves the
        // previous key and license in place.
        _license = ControlsLicense.CreateLicense( value, typeof( Licenser ) );
        _licenseKey = value;
      }
    }

    #endregion

    static Licenser()
    {
      DesignModeReferenceObject = new DependencyObject();
      _licenseKey = string.Empty;

      if( DesignerProperties.GetIsInDesignMode( DesignModeReferenceObject ) )
        Licenser.Unlock();
    }

    internal static void Unlock()
    {
      m_fullyUnlock = true;
    }

    internal static void UnlockInDesignMode()
    {
      if( LicenseManager.UsageMode == LicenseUsageMode.Designtime )
        Licenser.Unlock();
    }

    internal static void VerifyLicense()
    {
      if( Licenser.m_fullyUnlock )
        return;

      // When not unlocked, the license is created once with an empty key and reused on later
      // calls.
      if( _license == null )
        _license = ControlsLicense.CreateLicense( string.Empty, typeof( Licenser ) );
    }

    /// <summary>
    /// Every exception from verification is swallowed, so callers carry on and License may stay
    /// null.
    /// </summary>
    internal static void VerifyLicenseSilently()
    {
      try
      {
        VerifyLicense();
      }
      catch
      {
      }
    }

    internal static XceedLicense License
    {
      get
      {
        return Licenser._license;
      }
    }

    private static DependencyObject DesignModeReferenceObject;
    private static XceedLicense _license;
    private static bool m_fullyUnlock;
    private static string _licenseKey;
  }
}
