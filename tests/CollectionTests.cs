/*
 * Checks the collection helpers through their outputs. PptVersionManager derives a program type
 * and a version from the install path and version number passed to UpdatePptApplicationInfo.
 * FridayReporter writes events to the console while reporting is off. CommonPropertiesProvider
 * hashes text with MD5. PptVersionManager keeps its results in static state, so each assertion
 * reads the outcome of the update call just before it.
 */
using System;
using System.IO;
using PPTService.Collection;
using Xunit;

namespace PPTService.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void OfficeVersionAndItsFlagComeFromTheVersionNumber()
        {
            PptVersionManager.UpdatePptApplicationInfo("/opt/Microsoft Office/root/Office16", "16.0");
            Assert.Equal("office", PptVersionManager.SoftwareType);
            Assert.Equal("Office2016", PptVersionManager.Version);
            Assert.True(PptVersionManager.IsOffice2016OrLater);

            PptVersionManager.UpdatePptApplicationInfo("/opt/Microsoft Office/Office15", "15.0");
            Assert.Equal("Office2013", PptVersionManager.Version);
            Assert.False(PptVersionManager.IsOffice2016OrLater);

            // Under a PowerPoint path the type stays office, but 99.0 matches no Office name, so
            // the version is Unknown.
            PptVersionManager.UpdatePptApplicationInfo("/opt/PowerPoint", "99.0");
            Assert.Equal("office", PptVersionManager.SoftwareType);
            Assert.Equal("Unknown", PptVersionManager.Version);
        }

        [Fact]
        public void WpsVersionComesFromThePathAndOtherProgramsClearBoth()
        {
            PptVersionManager.UpdatePptApplicationInfo("/opt/Kingsoft/WPS Office/11.1.0.9999/office6", "9.0");
            Assert.True(PptVersionManager.IsWps);
            Assert.Equal("11.1.0.9999", PptVersionManager.Version);

            // The same 16.0 that gave Office2016 above gives no type here, so the type follows the
            // path; the version also falls back to Unknown.
            PptVersionManager.UpdatePptApplicationInfo("/opt/viewer", "16.0");
            Assert.False(PptVersionManager.IsWps);
            Assert.Null(PptVersionManager.SoftwareType);
            Assert.Equal("Unknown", PptVersionManager.Version);
        }

        [Fact]
        public void BeforeInitializeEventsGoToTheConsoleOnly()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The output shows the ID trimmed of its spaces and the value after " : ". The
                // delayed report is already in the captured output before the writer is restored.
                FridayReporter.ReportEventImmediately(" PPT_ShowBegin ");
                FridayReporter.ReportEventImmediately(EventID.StartTime, "1~1.5秒");
                FridayReporter.ReportEventDelayed(EventID.Restart);
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.False(FridayReporter.IsReportEnabled);
            Assert.Equal(new[] { "PPT_ShowBegin", "StartTime : 1~1.5秒", "Restart" },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void DeviceIdHashIsLowercaseHexOfAsciiText()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CommonPropertiesProvider.GetMd5Str("abc"));
            // The first value is the standard MD5 digest of abc. Non-ASCII text hashes as if each
            // such character were '?', so é and ? share a digest.
            Assert.Equal(CommonPropertiesProvider.GetMd5Str("?"), CommonPropertiesProvider.GetMd5Str("é"));
        }
    }
}
