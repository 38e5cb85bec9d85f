/*
 * Reads and writes per-user settings. Every access reopens the key with CreateSubKey, which also
 * creates missing keys, so even reading a property can create registry keys. The newer properties
 * go through the typed Get and Set helpers, the older ones spell out the key path inline, and
 * CallServiceList maps onto SystemKeySettings records by name.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC.Attributes;
using Microsoft.Win32;

namespace Caldazo.Psicotropicos.Lib.RegistryData
{
    /// <summary>
    /// Singleton holding per-user settings. Most values live under
    /// HKCU\Software\Caldazo\Psicotropicos. CallServiceList lives in SystemKeySettings instead of
    /// the registry.
    /// </summary>
    public class AppRegistry
    {
        private const string _REG_PATH_PSICOTROPICOS = @"Software\Caldazo\Psicotropicos";
        private const string _REG_PATH_GENERAL_CONFIG = @"Software\Caldazo\Psicotropicos\GeneralConfig";
        private const string _KEY_AS_USER = @"AsUser";
        private const string _KEY_USE_EMBEDDED = @"UseEmbedded";
        private const string _KEY_IMPORT_DIR = @"ImportDir";
        private const string _KEY_IMPORT_TOP_MESSAGES_FROM_THIS_COMPANY_ONLY = @"ImportTopMessagesFromThisCompanyOnly";
        private const string _DEFAULT_IMPORT_DIR_NAME = "Collect";

        /// <summary>
        /// Created once when the type is initialized and returned by Instance.
        /// </summary>
        private static readonly AppRegistry instance = new AppRegistry();
        private readonly RegistryKey userKey;

        [InjectAttribute]
        private IFileSystemService _fileSystemService;
        private bool _importTopMessagesFromThisCompanyOnly;

        public AppRegistry()
        {
            IoC.I.Solve(this);

            // This key is HKCU\Caldazo\Psicotropicos, without the Software segment. It is a
            // different key from the one the other properties read and write.
            userKey = Registry.CurrentUser.CreateSubKey("Caldazo").CreateSubKey("Psicotropicos");
        }

        public static AppRegistry Instance
        {
            get { return instance; }
        }

        public RegistryKey UserKey
        {
            get { return userKey; }
        }

        public string RegEmail
        {
            // Read-only here; returns an empty string when no Email value exists.
            get { return Convert.ToString(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").GetValue("Email", string.Empty)); }
        }

        public DateTime LastLoginErrorDate
        {
            // DateTime.MinValue when unset. SetValue writes objects that are neither int nor
            // string as REG_SZ text, so the setter stores the date as a string and
            // Convert.ToDateTime parses it back.
            get { return Convert.ToDateTime(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").GetValue("LastLoginErrorDate", DateTime.MinValue)); }
            set { Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").SetValue("LastLoginErrorDate", value); }
        }

        public DateTime LastORAErrorDate
        {
            // Same storage as LastLoginErrorDate, under the value name LastORAErrorDate.
            get { return Convert.ToDateTime(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").GetValue("LastORAErrorDate", DateTime.MinValue)); }
            set { Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").SetValue("LastORAErrorDate", value); }
        }

        public string ImportDir
        {
            get
            {
                // The default directory is computed on every read, even when ImportDir is already
                // stored.
                var defaultVal = _fileSystemService.GetUserDir(_DEFAULT_IMPORT_DIR_NAME, true);

                // Get falls back to the default only when the ImportDir value is absent.
                return this.Get(_REG_PATH_PSICOTROPICOS, _KEY_IMPORT_DIR, defaultVal.FullName, Registry.CurrentUser);
            }
            set
            {
                this.Set(_REG_PATH_PSICOTROPICOS, _KEY_IMPORT_DIR, value, Registry.CurrentUser);
            }
        }

        public bool UserAccepted
        {
            // Defaults to true when absent; the bool is written as the text "True" or "False",
            // which Convert.ToBoolean reads back.
            get { return Convert.ToBoolean(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").GetValue("UserAccepted", true)); }
            set { Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").SetValue("UserAccepted", value); }
        }

        public bool HotFix1
        {
            // Defaults to false when the value is absent.
            get { return Convert.ToBoolean(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").GetValue("HotFix1", false)); }
            set { Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").SetValue("HotFix1", value); }
        }

        public int LoginErrorCounter
        {
            // Defaults to 0; an int is stored as a REG_DWORD.
            get { return Convert.ToInt32(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").GetValue("LoginErrorCounter", 0)); }
            set { Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Caldazo").CreateSubKey("Psicotropicos").SetValue("LoginErrorCounter", value); }
        }

        public string CallServiceList
        {
            get { return GetValue("CallServiceList"); }
            set { SetValue("CallServiceList", value); }
        }

        public bool ImportTopMessagesFromThisCompanyOnly
        {
            get
            {
                // Lives under the GeneralConfig subkey rather than the main key, and defaults to
                // false.
                return this.Get(_REG_PATH_GENERAL_CONFIG, _KEY_IMPORT_TOP_MESSAGES_FROM_THIS_COMPANY_ONLY, false, Registry.CurrentUser);
            }
            set
            {
                this.Set(_REG_PATH_GENERAL_CONFIG, _KEY_IMPORT_TOP_MESSAGES_FROM_THIS_COMPANY_ONLY, value, Registry.CurrentUser);
            }
        }

        private TValue Get<TValue>(string registryPath, string valueName, TValue @default, RegistryKey regKey)
        {
            // ReadSubTree still creates the path if it is absent; the raw value, or the default
            // when the name is missing, is converted through To<TValue>.
            var subKey = regKey.CreateSubKey(registryPath, RegistryKeyPermissionCheck.ReadSubTree);

            var value = subKey.GetValue(valueName, @default);

            return value.To<TValue>();
        }

        private string GetValue(string key)
        {
            var keySettings = SystemKeySettings.GetValueByKey(key);

            // An Id of zero or less means no record exists for the key.
            if (keySettings.Id <= 0)
                return string.Empty;

            return keySettings.KeyValue;
        }

        private void Set<TValue>(string registryPath, string valueName, TValue value, RegistryKey regKey)
        {
            // Opened with write access; SetValue infers the registry kind from the boxed value:
            // int as DWORD, string as text, and other types as their string form.
            var subKey = regKey.CreateSubKey(registryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);

            subKey.SetValue(valueName, value);
        }

        private void SetValue(string key, string value)
        {
            var keySettings = SystemKeySettings.GetValueByKey(key);

            // A positive Id updates the existing record; otherwise KeyName is filled in and a new
            // record is inserted, so the first set of a key creates it.
            if (keySettings.Id > 0)
            {
                keySettings.KeyValue = value;
                keySettings.Update();
            }
            else
            {
                keySettings.KeyName = key;
                keySettings.KeyValue = value;
                keySettings.Insert();
            }
        }
    }
}
