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
        /// The password of the last login, so a restart can derive the key again.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string Fact
        {
            get => (string)this["Fact"];
            set => this["Fact"] = value;
        }
    }
}
