using System;
using System.ComponentModel;

namespace Xceed.Utils.Exceptions
{
  internal static class ThrowException
  {
    /// <summary>
    /// Always throws; callers rely on it never returning.
    /// </summary>
    public static void ThrowLicenseException( Type type, object instance, string message )
    {
      throw new LicenseException( type, instance, message );
    }
  }
}
