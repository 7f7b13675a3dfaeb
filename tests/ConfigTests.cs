/*
 * Checks ConfigController against the INI file it writes, read back raw through IniUtility. The
 * tests cover which files get seeded when the controller is built, and how stored strings become
 * bool and int values. A GUID name gives each test its own file in the temp folder, so no test
 * sees another's values.
 */
using System;
using System.IO;
using Xunit;

namespace PPTService.Tests
{
    public class ConfigTests
    {
        private const string Section = "StartConfig";

        private static string NewPath() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");

        [Fact]
        public void OnlyANewFileIsSeededWithIsNeedStart()
        {
            var path = NewPath();
            var config = new ConfigController(path, Section);
            Assert.Equal("1", IniUtility.Read(Section, "IsNeedStart", path));
            config.IsNeedStart = false;
            Assert.False(new ConfigController(path, Section).IsNeedStart);

            // A file that already exists is not seeded even when it lacks the key, yet IsNeedStart
            // still reads as true.
            var existing = NewPath();
            File.WriteAllText(existing, "[StartConfig]\nIsComOk=0\n");
            Assert.True(new ConfigController(existing, Section).IsNeedStart);
            Assert.Equal("", IniUtility.Read(Section, "IsNeedStart", existing));
        }

        [Fact]
        public void ValuesReadBackByTheirRulesAndFallBackToDefaults()
        {
            var path = NewPath();
            var config = new ConfigController(path, Section);

            config.IsShowing = true;
            Assert.Equal("1", IniUtility.Read(Section, "IsShowing", path));
            Assert.True(config.IsShowing);
            // "2" reads as false, while a non-number such as "abc" leaves IsComOk at its default
            // of true.
            config.SetSettingValue("IsShowing", "2");
            Assert.False(config.IsShowing);
            config.SetSettingValue("IsComOk", "abc");
            Assert.True(config.IsComOk);
            Assert.True(config.IsPptShowTypeSpeaker);

            Assert.Equal("", config.OfficeVersion);
            config.OfficeVersion = "Office2016";
            Assert.Equal("Office2016", config.OfficeVersion);

            Assert.Equal(7, config.GetSettingValue("Count", 7));
            // A value that is not a whole number, such as 1.5, gives the default 7, just as a
            // missing key does.
            config.SetSettingValue("Count", "1.5");
            Assert.Equal(7, config.GetSettingValue("Count", 7));
            config.SetSettingValue("Count", 12);
            Assert.Equal(12, config.GetSettingValue("Count", 7));
        }
    }
}
