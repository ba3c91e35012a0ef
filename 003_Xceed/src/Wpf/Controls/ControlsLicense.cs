using System;
using Xceed.Utils.Exceptions;
using Xceed.Utils.Licensing;

namespace Xceed.Wpf.Controls
{
  /// <summary>
  /// Licence of the controls. No key is valid, so any key throws; an empty key gives the per-user
  /// trial, which throws once it has run out.
  /// </summary>
  internal sealed class ControlsLicense : XceedLicense
  {
    private const int TrialDays = 45;

    private ControlsLicense( TrialState trialState )
      : base( trialState )
    {
    }

    public static XceedLicense CreateLicense( string licenseKey, Type licensedType )
    {
      if( !string.IsNullOrEmpty( licenseKey ) )
        ThrowException.ThrowLicenseException( licensedType, null, "The license key is not valid for " + licensedType.Assembly.GetName().Name + "." );

      return new ControlsLicense( VerifyTrial( licensedType, TrialDays ) );
    }
  }
}
