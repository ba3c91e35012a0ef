/*
 * Runs the application's startup and ongoing licensing by talking to a separate launcher process
 * through a WCF service over named pipes. Initialize checks that the launcher is present and
 * running and that the versions agree. Version then fetches a license in the background while a
 * checking dialog is shown, decrypts its key with a machine-bound password and activates a
 * matching tier. After the window signals that licensing is checked, a timer fetches the license
 * again every four hours and updates the tier held in the nested License class. Every service call
 * uses its own client, closed on success and aborted on failure.
 */
using VelneRio;
using VelneRio.Properties;
using VelneRio.Launcher.WCF;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace Scanning
{
    internal static class LicenseManager
    {
        /// <summary>
        /// Resolved once in the static constructor; used to set the culture of each background
        /// thread before it calls the launcher.
        /// </summary>
        private static readonly ICultureService _langService;
        /// <summary>
        /// Set by Initialize; RunIfLicensed, Version and the timer callbacks all dereference it, so
        /// Initialize must run first.
        /// </summary>
        private static ILicenseDialogService _licenceViewModel;
        /// <summary>
        /// Taken from the assembly's GuidAttribute; sent as an address header on every client and
        /// mixed into the decryption password.
        /// </summary>
        private static readonly Guid _guid;
        /// <summary>
        /// Compared with the launcher's last known version and sent with each license request.
        /// </summary>
        private static readonly Version _currentVersion;
        /// <summary>
        /// Created only inside the license-checked callback in Version; StartLicensingCheck(int,
        /// int) calls Change on it, so it must exist before any rescheduling.
        /// </summary>
        private static Timer _timer;

        static LicenseManager()
        {
            _langService = ServiceLocator.Resolve<ICultureService>();
            // Indexing [0] throws when the assembly carries no GuidAttribute, which makes the type
            // initializer fail.
            _guid = new Guid(((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value);
            _currentVersion = VersionService.ConvertStringToVersion(VersionService.GetApplicationSemanticVersion());
        }

        public static bool IsTrial
        {
            get { return License.IsTrialSelected(); }
        }

        public static bool IsNorritro
        {
            get { return License.IsNorritroSelected(); }
        }

        /// <summary>
        /// Each failed startup step exits the process with code 0. The checks run in order:
        /// launcher present, launcher running, version match, then license.
        /// </summary>
        public static void Initialize(ILicenseDialogService viewModel, App app, Window window)
        {
            _licenceViewModel = viewModel;

            var state = LicenseStateOps.Create();
            LicenseStateOps.Initialize(state);
            if (!state.IsReady || !LicenseStateOps.IsLauncherRunning(state))
            {
                _licenceViewModel.ShowAbsentLauncherMessage();
                Environment.Exit(0);
                return;
            }

            // IsRunning returns false on any communication exception, so an unreachable pipe also
            // ends the process here.
            LicenseStateOps.Refresh(state);
            if (!state.IsReady || !IsRunning())
            {
                LicenseStateOps.Release(state);
                ReportClosed();
                Environment.Exit(0);
                return;
            }

            // LastVersion returns null when the call fails, and then the version check is skipped.
            // Otherwise any difference exits; for example, current 2.1.0 against launcher 2.2.0
            // reports closing, requests an update and exits.
            var version = LastVersion();
            if (version != null && _currentVersion != version)
            {
                ReportClosed();
                RequestUpdate();
                Environment.Exit(0);
                return;
            }

            Version(app, window);
        }

        /// <summary>
        /// Runs the action only while a tier is selected. Otherwise the generic invalid-license
        /// text is passed through Text, which turns it into the license-error message, and the app
        /// is closed.
        /// </summary>
        public static void RunIfLicensed(Action action)
        {
            if (License.HasSelection())
            {
                ThreadService.SafeAction(action);
                return;
            }

            _licenceViewModel.ShowLicenseError(Text(Resources.Warning_Launcher_TextBlock_InvalidLicense), null);
            _licenceViewModel.DirectlyCloseApp();
        }

        /// <summary>
        /// This method and the other launcher calls below share one pattern: any exception is
        /// swallowed after Abort, so callers never see a communication failure.
        /// </summary>
        public static void ReportShown()
        {
            var client = CreateClient();
            try
            {
                client.Shown();
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }
        }

        public static void ReportClosed()
        {
            var client = CreateClient();
            try
            {
                client.Closed();
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }
        }

        /// <summary>
        /// Returns null when the launcher cannot be reached.
        /// </summary>
        public static string GetCulture()
        {
            var client = CreateClient();
            try
            {
                var culture = client.Culture();
                client.Close();

                return culture;
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }

            return null;
        }

        public static void Error(string error)
        {
            var client = CreateClient();
            try
            {
                client.Error(error);
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }
        }

        /// <summary>
        /// Returns null when the launcher cannot be reached.
        /// </summary>
        public static string GetUserFolder()
        {
            var client = CreateClient();
            try
            {
                var folder = client.UserFolder();
                client.Close();

                return folder;
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }

            return null;
        }

        private static bool IsRunning()
        {
            var client = CreateClient();
            try
            {
                var isRunning = client.IsRunning();
                client.Close();

                return isRunning;
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }

            return false;
        }

        private static Version LastVersion()
        {
            var client = CreateClient();
            try
            {
                var version = client.LastVersion();
                client.Close();

                return version;
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }

            return null;
        }

        public static void RequestUpdate()
        {
            var client = CreateClient();
            try
            {
                client.Update();
                client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
            finally
            {
                ((IDisposable)client)?.Dispose();
            }
        }

        /// <summary>
        /// The license task starts immediately, and the checking dialog is given a delegate that
        /// waits for it. An explicit false result from the dialog reports closing and exits.
        /// </summary>
        private static void Version(App app, Window window)
        {
            ((dynamic)window).SetLicenseCheckedAction(new Action(() =>
            {
                // Runs once the window reports licensing as checked. The Timer(TimerCallback)
                // constructor creates the timer without scheduling it, and StartLicensingCheck(4)
                // then arms it for 4 hours, i.e. 14,400,000 ms, as both due time and period.
                _licenceViewModel.HideCheckingLicense();
                _timer = new Timer(x => StartLicensingCheck());
                StartLicensingCheck(4);
            }));

            var licenseTask = Task.Run(() =>
            {
                // A thread-pool thread does not carry the application culture, so it is set before
                // any text is produced here.
                _langService.SetAppCulture(Thread.CurrentThread);
                var client = CreateClient();
                try
                {
                    var license = GetLicense(client);
                    var error = license.Error;
                    // Decryption happens only when the launcher reported no error. Note that Key
                    // goes to the data parameter and License to the key parameter. A key matching
                    // no tier turns into the invalid-license error.
                    if (string.IsNullOrEmpty(error) && !License.TryActivate(Decrypt(license.Key, license.License), app, _licenceViewModel, window))
                    {
                        error = Resources.Warning_Launcher_TextBlock_InvalidLicense;
                    }
                    if (string.IsNullOrEmpty(error))
                    {
                        return;
                    }
                    // The launcher is notified before the error is shown; the error dialog is
                    // given HideCheckingLicense to dismiss the checking dialog.
                    ReportClosed();
                    _licenceViewModel.ShowLicenseError(Text(error), _licenceViewModel.HideCheckingLicense);
                }
                catch (Exception)
                {
                    client.Abort();
                    ReportClosed();
                    _licenceViewModel.ShowLicenseError(Text(Resources.Warning_Launcher_TextBlock_InvalidLicense), _licenceViewModel.HideCheckingLicense);
                }
                finally
                {
                    ((IDisposable)client)?.Dispose();
                }
            });

            if (_licenceViewModel.ShowCheckingLicense(() => licenseTask.Wait()) == false)
            {
                ReportClosed();
                Environment.Exit(0);
            }

            // Waits for completion even if the dialog returned without waiting; any exception
            // surfaced from the task is ignored.
            try
            {
                licenseTask.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        /// <summary>
        /// Timer callback; it blocks until the check finishes. With no error, the decrypted key
        /// reselects the tier, and a match re-arms the timer for four hours. One specific error,
        /// the one Text maps to the internet-error message, keeps the tier and retries in 30
        /// minutes. Any other error or exception clears the tier, so RunIfLicensed refuses
        /// afterwards.
        /// </summary>
        private static void StartLicensingCheck()
        {
            var task = Task.Factory.StartNew(() =>
            {
                _langService.SetAppCulture(Thread.CurrentThread);
                var client = CreateClient();
                try
                {
                    var license = GetLicense(client);
                    client.Close();
                    var error = license.Error;
                    if (string.IsNullOrEmpty(error))
                    {
                        License.SelectByKey(Decrypt(license.Key, license.License));
                        if (License.HasSelection())
                        {
                            StartLicensingCheck(4);
                        }
                    }
                    else if (error != StringTable.Get(61824))
                    {
                        License.ClearSelection();
                    }
                    else
                    {
                        var nextLicenseCheckTime = 30;
                        StartLicensingCheck(0, nextLicenseCheckTime);
                    }
                }
                catch (Exception)
                {
                    client.Abort();
                    License.ClearSelection();
                }
                finally
                {
                    ((IDisposable)client)?.Dispose();
                }
            });

            try
            {
                task.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        /// <summary>
        /// Both due time and period are set. For example, (0, 30) gives 30 minutes = 1,800,000 ms.
        /// </summary>
        private static void StartLicensingCheck(int hours, int minutes = 0)
        {
            var period = new TimeSpan(hours, minutes, 0);
            var milliseconds = Convert.ToInt64(period.TotalMilliseconds);
            _timer.Change(milliseconds, milliseconds);
        }

        /// <summary>
        /// The password depends on this machine's hardware hash and the assembly GUID, so the same
        /// key text decrypts only where both match.
        /// </summary>
        private static string Decrypt(string data, string publicKey)
        {
            var key = HashService.ConvertStringToByteArray(data);
            var password = EncryptionService.Password(MachineInfoService.HardwareHash(), GuidText(_guid));
            return EncryptionService.Decrypt(XmlService.Deserialize(publicKey), password, key);
        }

        /// <summary>
        /// Formats the GUID with a format string from the string table and upper-cases it before it
        /// feeds the password.
        /// </summary>
        private static string GuidText(Guid guid)
        {
            return guid.ToString(StringTable.Get(9239)).ToUpper();
        }

        /// <summary>
        /// A new client is built per call because a WCF client cannot be reopened once closed or
        /// aborted. The address header carries the assembly GUID, and the binding uses transport
        /// security.
        /// </summary>
        private static LicenseServiceClient CreateClient()
        {
            var url = new EndpointAddressBuilder(new EndpointAddress(Resources.Launcher_LicenceService_ServicePipeUrl));
            url.Headers.Add(AddressHeader.CreateAddressHeader(StringTable.Get(62984), StringTable.Get(61923), _guid));
            return new LicenseServiceClient(new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport), url.ToEndpointAddress());
        }

        /// <summary>
        /// Maps raw error strings to user messages; anything unrecognised gets the default message.
        /// For example, the invalid-license resource itself maps to the license-error message.
        /// </summary>
        private static string Text(string error)
        {
            if (error == StringTable.Get(61912) || error == StringTable.Get(61864) || error == Resources.Warning_Launcher_TextBlock_InvalidLicense)
            {
                return Resources.Warning_Launcher_TextBlock_LicenseError;
            }
            if (error == StringTable.Get(61875))
            {
                return Resources.Warning_Launcher_TextBlock_ServerError;
            }
            if (error == StringTable.Get(61824))
            {
                return Resources.Warning_Launcher_TextBlock_InternetError;
            }
            return Resources.Warning_Launcher_TextBlock_Default;
        }

        /// <summary>
        /// Challenge-response check: 100 random non-zero bytes go out with the current version. The
        /// launcher's response, decrypted with the RSA key from resources using PKCS#1 v1.5 padding
        /// (false), must equal those bytes. Otherwise the error is reported through a separate
        /// client and an exception is thrown to the caller.
        /// </summary>
        private static LicenseModel GetLicense(LicenseServiceClient client)
        {
            var bytes = new byte[100];
            using (var provider = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                provider.GetNonZeroBytes(bytes);
            }
            var license = client.License(_currentVersion, HashService.ConvertByteArrayToString(bytes));
            // The client is closed here, right after the call, and before the response is
            // validated.
            client.Close();
            using (var provider = new System.Security.Cryptography.RSACryptoServiceProvider())
            {
                provider.FromXmlString(Resources.License_VectorValidation);

                var hash = provider.Decrypt(HashService.ConvertStringToByteArray(license.Response), false);
                if (bytes.SequenceEqual(hash))
                {
                    return license;
                }

                const string error = "An error has occurred in VelneRio. Please try again.";
                Error(error);
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Holds a fixed table of three tier entries, each with a key, plus one static selected
        /// tier shared by all callers. It starts as None.
        /// </summary>
        private class License
        {
            private static readonly ReadOnlyCollection<License> _licenses;
            private static LicenseTier _selectedType;
            /// <summary>
            /// Stored as a delegate and invoked on each comparison in KeyEquals.
            /// </summary>
            private Func<string> _key;
            private LicenseTier _type;

            static License()
            {
                var licenses = new List<License>();
                licenses.Add(new License(LicenseTier.Standart, () => "0FwQCxhVSqcDQQjsGNAex5vps7wFPjlQ"));
                licenses.Add(new License(LicenseTier.Trial, () => "qQnbfUW4bzY1PGNbaI4c2ouVhO9DAuU7"));
                licenses.Add(new License(LicenseTier.Norritro, () => "XEOHXNO7035xCXheBJNy5L9WW149YejT"));

                _licenses = licenses.AsReadOnly();
                _selectedType = LicenseTier.None;
            }

            private Func<string> Key
            {
                get { return _key; }
                set { _key = value; }
            }

            private LicenseTier Type
            {
                get { return _type; }
                set { _type = value; }
            }

            /// <summary>
            /// Returns the first entry whose key matches, and rejects a None tier. The splash is
            /// shown synchronously on the UI thread through Dispatcher.Invoke, so the background
            /// task waits until that call completes.
            /// </summary>
            public static bool TryActivate(string key, App app, ILicenseDialogService licensingViewModel, Window window)
            {
                var license = _licenses.FirstOrDefault(x => x.KeyEquals(key));
                if (license == null || license.Type == LicenseTier.None)
                {
                    return false;
                }
                _selectedType = license.Type;
                app.Dispatcher.Invoke(new Action(() => SplashService.Show(app, window)));
                return true;
            }

            /// <summary>
            /// Unlike TryActivate, no splash is shown, and a key that matches nothing sets the
            /// selection to None.
            /// </summary>
            public static void SelectByKey(string key)
            {
                var license = _licenses.FirstOrDefault(x => x.KeyEquals(key));
                _selectedType = license == null ? LicenseTier.None : license.Type;
            }

            public static bool HasSelection()
            {
                return _selectedType != LicenseTier.None;
            }

            public static void ClearSelection()
            {
                _selectedType = LicenseTier.None;
            }

            public static bool IsTrialSelected()
            {
                return _selectedType == LicenseTier.Trial;
            }

            public static bool IsNorritroSelected()
            {
                return _selectedType == LicenseTier.Norritro;
            }

            private bool KeyEquals(string key)
            {
                return Key() == key;
            }

            private License(LicenseTier type, Func<string> key)
            {
                Type = type;
                Key = key;
            }

            /// <summary>
            /// None is the default value, meaning no tier is selected.
            /// </summary>
            private enum LicenseTier
            {
                None,
                Standart,
                Trial,
                Norritro
            }
        }
    }
}
