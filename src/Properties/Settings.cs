/*
 * Exposes per-user preferences as typed properties over ApplicationSettingsBase, reached through
 * one shared Default instance. Each property reads or writes the base indexer under its own name
 * and casts the boxed value. The DefaultSettingValue string supplies the value until one has been
 * saved. Nothing here saves: a caller must call Save, as StartupTipDlg does.
 */
using System.Configuration;

namespace DataVault.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so reads and writes through Default are serialized
        /// across threads; the cast is needed because Synchronized returns ApplicationSettingsBase.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool AutoOpenLastVault
        {
            // The indexer key must match the property name exactly, or the lookup throws instead
            // of returning a value.
            get { return ((bool)(this["AutoOpenLastVault"])); }
            set { this["AutoOpenLastVault"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string LastOpenVault
        {
            get { return ((string)(this["LastOpenVault"])); }
            set { this["LastOpenVault"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool AutoLockdownEnabled
        {
            get { return ((bool)(this["AutoLockdownEnabled"])); }
            set { this["AutoLockdownEnabled"] = value; }
        }

        // Minutes without input before the window is locked down to the tray
        [UserScopedSetting()]
        [DefaultSettingValue("5")]
        public int AutoLockdownTime
        {
            // The default string "5" is converted to int when the setting is first read, so this
            // cast only unboxes.
            get { return ((int)(this["AutoLockdownTime"])); }
            set { this["AutoLockdownTime"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ShowStartupTip
        {
            get { return ((bool)(this["ShowStartupTip"])); }
            set { this["ShowStartupTip"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool PromptForClipboardClear
        {
            get { return ((bool)(this["PromptForClipboardClear"])); }
            set { this["PromptForClipboardClear"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ShowSystrayPopup
        {
            get { return ((bool)(this["ShowSystrayPopup"])); }
            set { this["ShowSystrayPopup"] = value; }
        }
    }
}
