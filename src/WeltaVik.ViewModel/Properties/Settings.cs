using System;
using System.Security.Cryptography;
using System.Text;

namespace WeltaVik.ViewModel.Properties
{
    /// <summary>
    /// The user settings that outlive a run.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// The password of the last login, so a restart can derive the key again. The settings
        /// file holds it protected for the current Windows user, never in plain text.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Fact
        {
            get
            {
                var stored = (string)this["Fact"];
                return string.IsNullOrEmpty(stored) ? stored : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser));
            }
            set => this["Fact"] = string.IsNullOrEmpty(value) ? value : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser));
        }
    }
}
