using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Xceed.Utils.Exceptions;

namespace Xceed.Utils.Licensing
{
  /// <summary>
  /// Base of the library licences. No key is ever accepted, so every licence is a trial read from
  /// the per-user record; IsFromRegistry is therefore always true.
  /// </summary>
  internal abstract class XceedLicense : License
  {
    protected XceedLicense( TrialState trialState )
    {
      m_trialState = trialState;
    }

    public override string LicenseKey
    {
      get
      {
        return string.Empty;
      }
    }

    public bool IsFromRegistry
    {
      get
      {
        return true;
      }
    }

    public TrialState TrialState
    {
      get
      {
        return m_trialState;
      }
    }

    public override void Dispose()
    {
    }

    /// <summary>
    /// Reads when the current user first used the licensed type, recording now on first use, and
    /// returns the trial stage. Throws a LicenseException once trialDays have passed, when the
    /// start lies in the future (the clock was turned back), or when the record cannot be kept.
    /// </summary>
    protected static TrialState VerifyTrial( Type licensedType, int trialDays )
    {
      string path = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ),
        licensedType.Assembly.GetName().Name, licensedType.Name + ".trial" );
      DateTime now = DateTime.UtcNow;
      DateTime start = DateTime.MinValue;

      try
      {
        if( !File.Exists( path ) )
        {
          Directory.CreateDirectory( Path.GetDirectoryName( path ) );
          File.WriteAllText( path, now.ToString( "o", CultureInfo.InvariantCulture ) );
          return TrialState.Welcome;
        }

        start = DateTime.Parse( File.ReadAllText( path ).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind ).ToUniversalTime();
      }
      catch( Exception e )
      {
        ThrowException.ThrowLicenseException( licensedType, null, "The trial record of " + licensedType.FullName + " could not be kept: " + e.Message );
      }

      TimeSpan elapsed = now - start;
      if( ( elapsed.TotalDays < -1 ) || ( elapsed.TotalDays > trialDays ) )
        ThrowException.ThrowLicenseException( licensedType, null, "The " + trialDays.ToString( CultureInfo.InvariantCulture ) + "-day trial period of " + licensedType.Assembly.GetName().Name + " has expired." );

      return ( elapsed.TotalDays < 1 ) ? TrialState.FirstTrial : TrialState.Trial;
    }

    private TrialState m_trialState;
  }
}
