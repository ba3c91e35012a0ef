/*
 * Holds the proxy settings for one settings tab, checks the address through IDataErrorInfo and
 * tests connectivity before the tab may close. Initialize fills the fields from an existing
 * WebProxy, and Reset restores the defaults. RequestClosePreloader runs SaveSettings, which clears
 * LocalSettings.ProxyIsValid and sets it to true only after a download succeeds through a proxy
 * built from the current fields.
 */
using System;
using System.ComponentModel;
using System.Net;

using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs;


namespace Scanning
{
    internal sealed class ProxySettingsViewModel: SettingsTab, IDataErrorInfo
    {
        #region properties

        private bool _useProxy;
        public bool UseProxy
        {
            get => _useProxy; 
            set => SetProperty(ref _useProxy, value);
        }
        private string _address;
        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }
        private int _port;
        public int Port
        {
            get => _port;
            set => SetProperty(ref _port, value);
        }
        private string _login;
        public string Login
        {
            get => _login;
            set => SetProperty(ref _login, value, nameof(Login), new Action<string>(LoginChanged));
        }
        private string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }
        private bool _canAddPassword;
        public bool CanAddPassword
        {
            get => _canAddPassword;
            set => SetProperty(ref _canAddPassword, value);
        }

        #endregion

        #region initialize

        /// <summary>
        /// The loop body ends with break, so it runs at most once and only serves to skip a proxy
        /// without an address. Credentials are copied only when they are a NetworkCredential.
        /// </summary>
        public void Initialize(WebProxy httpProxy)
        {
            if (httpProxy != null)
            {
                Uri uri = httpProxy.Address;
                while (uri != null)
                {
                    if (httpProxy.Credentials is NetworkCredential networkCredential)
                    {
                        Login = networkCredential.UserName;
                        Password = networkCredential.Password;
                    }
                    Address = uri.Host;
                    Port = uri.Port;
                    break;
                }
            }
            // A port outside 1..65535 falls back to the default. For example, a null proxy leaves
            // 0 and a stored 70000 also gets replaced.
            if (Port <= 0 || Port > ushort.MaxValue)
            {
                Port = Constants.DefaultProxyPort;
            }
        }

        #endregion

        #region members

        public override object TypeKey => ScanSettingType.Proxy;
        public override bool IsResettable => true;

        public override string GetTabName()
        {
            return Resources.ScanSettings_Tab_Button_Proxy;
        }

        #endregion

        #region commands

        private string _error;
        public string Error { 
            get => _error;
            set => SetProperty(ref _error, value);
        }
        public bool RequestClosePreloader()
        {
            var error = SaveSettings();
            Error = error;
            // Closing needs both an empty save error and no Address error. With UseProxy off, both
            // are empty, so this returns true.
            return String.IsNullOrEmpty(Error) && String.IsNullOrEmpty(this[nameof(Address)]);
        }
        public WebProxy CreateWebProxyOrNull()
        {
            try
            {
                return CreateWebProxy();
            }
            catch (Exception)
            {
                // Any exception from building the proxy becomes null rather than reaching the
                // caller.
                return null;
            }
        }

        public override void Reset()
        {
            base.Reset();
            Address = null;
            Port = Constants.DefaultProxyPort;
            Login = null;
            Password = null;
        } 

        #endregion

        #region IDataErrorInfo

        public string this[string columnName] => Get(columnName);

        private string Get(string columnName)
        {
            string error = String.Empty;
            // With the proxy off, every column is reported valid. Otherwise only Address is
            // checked, and other columns return an empty string.
            if (!UseProxy)
            {
                return error;
            }
            if (columnName == nameof(Address))
            {
                if (String.IsNullOrWhiteSpace(Address))
                {
                    error = Resources.ScanSettings_Proxy_Error_TextBlock_AddressIsEmpry;
                }
                else
                {
                    bool isValid = System.Uri.CheckHostName(Address) != UriHostNameType.Unknown;
                    if (!isValid)
                    {
                        error = Resources.ScanSettings_Proxy_Error_TextBlock_HostNameUnknownType;
                    }
                }
            }
            return error;
        }

        #endregion

        #region utilites

        private string SaveSettings()
        {
            var settings = LocalSettings;
            bool useProxy = false;
            // Clearing ProxyIsValid before any check leaves it false on every early return. Only
            // the final success path sets it to true.
            settings.ProxyIsValid = useProxy;
            if (!UseProxy)
            {
                return null;
            }
            // The first check passes null, and its failure is reported as no internet, kept apart
            // from the proxy test below.
            if (!WebHelper.CanDownload(null))
            {
                return Resources.ScanSettings_Proxy_Error_TextBlock_InternetNotAvailable;
            }
            WebProxy httpProxy;
            try
            {
                httpProxy = CreateWebProxy();
            }
            catch (Exception)
            {
                return Resources.ScanSettings_Proxy_Error_TextBlock_ProxyError;
            }
            if (!WebHelper.CanDownload(httpProxy))
            {
                return Resources.ScanSettings_Proxy_Error_TextBlock_ProxyError;
            }
            LocalSettings.ProxyIsValid = true;
            return null;
        }

        private WebProxy CreateWebProxy()
        {
            WebProxy proxy = new WebProxy(Address, Port);
            // Credentials are attached only for a non-empty Login. Password may still be null.
            if (!String.IsNullOrEmpty(Login))
            {
                proxy.Credentials = new NetworkCredential(Login, Password);
            }
            return proxy;
        }

        #endregion

        #region events handlers

        private void LoginChanged(string value)
        {
            // A login that is only whitespace turns password entry off.
            CanAddPassword = !String.IsNullOrWhiteSpace(value);
        }

        #endregion 
    }
}
