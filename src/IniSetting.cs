/*
 * Binds a settings file path and a default section, then turns typed get and set calls into string
 * reads and writes through IniUtility. Each of the string, int and bool kinds has a four-argument
 * overload that hands a conversion lambda to a generic core, and the shorter overloads fill in the
 * section and path from the stored fields. Reads return the default when the stored text is null,
 * empty or fails to convert. Writes format ints with the invariant culture and bools as "1" or
 * "0", so a value written here reads back through the matching getter.
 */
using System;
using System.Globalization;

namespace PPTService
{
    public abstract class IniSetting
    {
        /// <summary>
        /// Section used by the two-argument overloads that take no section.
        /// </summary>
        private readonly string _section;
        private readonly string _settingPath;

        protected IniSetting(string settingPath, string section)
        {
            _settingPath = settingPath;
            _section = section;
        }

        public T GetSettingValue<T>(string key, T defaultValue, Func<string, T, T> convertFunc, string section,
            string path)
        {
            var setting = IniUtility.Read(section, key, _settingPath);
            // Null or empty text short-circuits to defaultValue, so convertFunc only ever sees
            // non-empty text.
            return string.IsNullOrEmpty(setting) ? defaultValue : convertFunc.Invoke(setting, defaultValue);
        }

        public string GetSettingValue(string key, string defaultValue, string section, string path) =>
            GetSettingValue(key, defaultValue,
                (valueToConvert, defaultValueToConvert) =>
                    string.IsNullOrEmpty(valueToConvert) ? defaultValueToConvert : valueToConvert, section, path);

        public string GetSettingValue(string key, string defaultValue, string section) =>
            GetSettingValue(key, defaultValue, section, _settingPath);

        public string GetSettingValue(string key, string defaultValue) =>
            GetSettingValue(key, defaultValue, _section, _settingPath);

        /// <summary>
        /// Parses with int.TryParse; "42" gives 42 and "abc" gives the default.
        /// </summary>
        public int GetSettingValue(string key, int defaultValue, string section, string path) =>
            GetSettingValue(key, defaultValue,
                (valueToConvert, defaultValueToConvert) =>
                    int.TryParse(valueToConvert, out var result) ? result : defaultValueToConvert, section, path);

        public int GetSettingValue(string key, int defaultValue, string section) =>
            GetSettingValue(key, defaultValue, section, _settingPath);

        public int GetSettingValue(string key, int defaultValue) =>
            GetSettingValue(key, defaultValue, _section, _settingPath);

        /// <summary>
        /// The text is parsed as an integer and only 1 counts as true; "0" or "5" give false, while
        /// text such as "true" does not parse and yields the default.
        /// </summary>
        public bool GetSettingValue(string key, bool defaultValue, string section, string path) =>
            GetSettingValue(key, defaultValue,
                (valueToConvert, defaultValueToConvert) =>
                    int.TryParse(valueToConvert, out var result) ? result == 1 : defaultValueToConvert, section, path);

        public bool GetSettingValue(string key, bool defaultValue, string section) =>
            GetSettingValue(key, defaultValue, section, _settingPath);

        public bool GetSettingValue(string key, bool defaultValue) =>
            GetSettingValue(key, defaultValue, _section, _settingPath);

        public void SetSettingValue<T>(string key, T value, Func<T, string> convertFunc, string section, string path)
        {
            // The value is turned into text by convertFunc before it is written under section and
            // key.
            IniUtility.Write(section, key, convertFunc.Invoke(value), _settingPath);
        }

        public void SetSettingValue(string key, string value, string section, string path)
        {
            SetSettingValue(key, value,
                valueToConvert => valueToConvert, section, path);
        }

        public void SetSettingValue(string key, string value, string section) =>
            SetSettingValue(key, value, section, _settingPath);

        public void SetSettingValue(string key, string value) => SetSettingValue(key, value, _section, _settingPath);

        /// <summary>
        /// Invariant formatting keeps the stored digits independent of the machine's culture
        /// settings.
        /// </summary>
        public void SetSettingValue(string key, int value, string section, string path) =>
            SetSettingValue(key, value,
                valueToConvert => valueToConvert.ToString(CultureInfo.InvariantCulture), section, path);

        public void SetSettingValue(string key, int value, string section) =>
            SetSettingValue(key, value, section, _settingPath);

        public void SetSettingValue(string key, int value) => SetSettingValue(key, value, _section, _settingPath);

        /// <summary>
        /// Writes "1" or "0", which the bool getter maps back through its result == 1 check.
        /// </summary>
        public void SetSettingValue(string key, bool value, string section, string path) => SetSettingValue(key, value,
            valueToConvert => valueToConvert ? "1" : "0", section, path);

        public void SetSettingValue(string key, bool value, string section) =>
            SetSettingValue(key, value, section, _settingPath);

        public void SetSettingValue(string key, bool value) => SetSettingValue(key, value, _section, _settingPath);
    }
}
