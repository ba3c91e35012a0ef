using System;
using System.Reflection;

namespace Scanning
{
    internal static class VersionService
    {
        /// <summary>
        /// The informational version of this assembly, e.g. "4.1.1" or "4.1.1+abc123".
        /// </summary>
        public static string GetApplicationSemanticVersion()
        {
            return Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        }

        /// <summary>
        /// Drops a pre-release or build suffix ("-beta", "+abc123") before parsing.
        /// </summary>
        public static Version ConvertStringToVersion(string version)
        {
            return Version.Parse(version.Split('-', '+')[0]);
        }
    }
}
