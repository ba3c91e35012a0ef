// Stand-in launcher (another program, not part of this repository): answers every call of
// VelneRio plainly, writes each one to the console, and refuses every licence.
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceModel;

namespace Launcher
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class LauncherService : ICommunicationService
    {
        public bool IsRunning()
        {
            Log("IsRunning");
            return true;
        }

        public string Culture()
        {
            Log("Culture");
            return CultureInfo.CurrentUICulture.Name;
        }

        /// <summary>
        /// No licence is ever issued: the reply always carries an error and no key.
        /// </summary>
        public LicenseModel License(Version version, string request)
        {
            Log("License " + version + ": refused");
            return new LicenseModel { Error = "No licence: the stand-in launcher refuses every licence." };
        }

        public void Shown()
        {
            Log("Shown");
        }

        public void Closed()
        {
            Log("Closed");
        }

        public void Analytics(AnalyticsModel analytics)
        {
            Log("Analytics");
        }

        public void Error(string value)
        {
            Log("Error " + value);
        }

        public string UserFolder()
        {
            Log("UserFolder");
            return Environment.UserName;
        }

        /// <summary>
        /// The app's own version, read from VelneRio.exe the way the app reads it (its
        /// informational version without a suffix), so the app sees no update.
        /// </summary>
        public Version LastVersion()
        {
            Log("LastVersion");
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["AppPath"]);
            return Version.Parse(FileVersionInfo.GetVersionInfo(path).ProductVersion.Split('-', '+')[0]);
        }

        public void Update()
        {
            Log("Update");
        }

        private static void Log(string call)
        {
            Console.WriteLine(DateTime.Now.ToString("T") + " " + call);
        }
    }
}
