/*
 * Keeps proxy settings as values under a Proxy subkey of the application's user registry key and
 * applies them to WebRequest.DefaultWebProxy. Each property read or write goes through ProxyKey,
 * which opens or creates the subkey every time. ApplyChanges reads the current values, so a saved
 * change takes effect only on the next call to it.
 */
using Microsoft.Win32;
using System;
using System.Net;

namespace Caldazo.Sngpc.App
{
    public class ProxyConfig
    {
        public const string REG_USING_PROXY_KEY = "UsingProxy";
        public const string REG_USING_LOGIN_KEY = "UsingLogin";
        public const string REG_LOGIN_KEY = "Login";
        public const string REG_PASSWORD_KEY = "Password";

        /// <summary>
        /// CreateSubKey opens the key when it already exists and creates it otherwise, so access
        /// works on a first run too.
        /// </summary>
        private RegistryKey ProxyKey
        {
            get { return Caldazo.Psicotropicos.Lib.RegistryData.AppRegistry.Instance.UserKey.CreateSubKey("Proxy"); }
        }

        private void SaveValue(string keyName, object val)
        {
            ProxyKey.SetValue(keyName, val);
        }

        private object LoadValue(string keyName, object defaultVal)
        {
            return ProxyKey.GetValue(keyName, defaultVal);
        }

        public bool UsingProxy
        {
            // Booleans are stored by SetValue as the text True or False and read back through
            // Convert.ToBoolean; an absent value falls back to "False", giving false.
            get { return Convert.ToBoolean(LoadValue(REG_USING_PROXY_KEY, Boolean.FalseString)); }
            set { SaveValue(REG_USING_PROXY_KEY, value); }
        }

        public bool UsingLogin
        {
            get { return Convert.ToBoolean(LoadValue(REG_USING_LOGIN_KEY, Boolean.FalseString)); }
            set { SaveValue(REG_USING_LOGIN_KEY, value); }
        }

        public string Password
        {
            get { return Convert.ToString(LoadValue(REG_PASSWORD_KEY, string.Empty)); }
            set { SaveValue(REG_PASSWORD_KEY, value); }
        }

        public string Login
        {
            get { return Convert.ToString( LoadValue(REG_LOGIN_KEY, string.Empty)); }
            set { SaveValue(REG_LOGIN_KEY, value); }
        }

        /// <summary>
        /// With UsingProxy on, the system proxy is used, with credentials from Login and Password
        /// only when UsingLogin is on; otherwise DefaultWebProxy is set to null and requests
        /// connect directly.
        /// </summary>
        public void ApplyChanges()
        {
            if (UsingProxy)
            {
                IWebProxy proxy = WebRequest.GetSystemWebProxy();

                if (UsingLogin)
                {
                    var credential = new NetworkCredential();
                    credential.UserName = Login;
                    credential.Password = Password;

                    proxy.Credentials = credential;
                }

                WebRequest.DefaultWebProxy = proxy;
            }
            else
            {
                WebRequest.DefaultWebProxy = null;
            }
        }
    }
}
