/*
 * Exposes a fixed set of flags and strings as properties, each read from and written to the INI
 * section given at construction through the IniSetting helpers. Each getter falls back to its own
 * default when the key is missing or empty, and booleans are stored as 1 or 0. When the settings
 * file does not exist at construction, IsNeedStart is written as true before any property is used.
 */
using System.IO;

namespace PPTService
{
    class ConfigController : IniSetting
    {
        /// <summary>
        /// The base constructor runs first and stores the path and section, so the write below goes
        /// through the same file the properties use.
        /// </summary>
        public ConfigController(string settingPath, string section) : base(settingPath, section)
        {
            if (!File.Exists(settingPath))
                SetSettingValue(IsNeedStartKey, true, section);
        }

        /// <summary>
        /// These strings are the literal INI key names, so renaming one makes existing files read
        /// back as the default for that property.
        /// </summary>
        private static readonly string IsNeedStartKey = "IsNeedStart";
        private static readonly string IsComOkKey = "IsComOk";
        private static readonly string IsShowingKey = "IsShowing";
        private static readonly string OfficeVersionKey = "OfficeVersion";
        private static readonly string IsVelsatecDeviceKey = "IsVelsatecDevice";
        private static readonly string IsPptShowTypeSpeakerKey = "IsPptShowTypeSpeaker";
        private static readonly string IsInitApplicationSuccessfulKey = "IsInitApplicationSuccessful";

        public bool IsComOk
        {
            set => SetSettingValue(IsComOkKey, value);
            // A missing, empty or non-integer value reads as true, while any stored integer other
            // than 1 reads as false; for example "2" gives false.
            get => GetSettingValue(IsComOkKey, true);
        }

        public bool IsInitApplicationSuccessful
        {
            set => SetSettingValue(IsInitApplicationSuccessfulKey, value);
            get => GetSettingValue(IsInitApplicationSuccessfulKey, true);
        }

        /// <summary>
        /// 是否是首次启动，默认为true
        /// </summary>
        public bool IsNeedStart
        {
            set => SetSettingValue(IsNeedStartKey, value);
            get => GetSettingValue(IsNeedStartKey, true);
        }

        public string OfficeVersion
        {
            set => SetSettingValue(OfficeVersionKey, value);
            get => GetSettingValue(OfficeVersionKey, "");
        }

        public bool IsShowing
        {
            set => SetSettingValue(IsShowingKey, value);
            // Unlike most flags here, this one defaults to false when absent.
            get => GetSettingValue(IsShowingKey, false);
        }

        public string IsVelsatecDevice
        {
            // Stored and returned as plain text, with "" when the key is absent.
            set => SetSettingValue(IsVelsatecDeviceKey, value);
            get => GetSettingValue(IsVelsatecDeviceKey, "");
        }

        public bool IsPptShowTypeSpeaker
        {
            set => SetSettingValue(IsPptShowTypeSpeakerKey, value);
            get => GetSettingValue(IsPptShowTypeSpeakerKey, true);
        }
    }
}
