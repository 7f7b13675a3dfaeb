/*
 * Checks that Log appends errors to its error file, and that ConvertMilliseconds puts a duration
 * into a labelled bucket.
 */
using System;
using System.IO;
using Xunit;

namespace PPTService.Tests
{
    public class LogTests
    {
        [Fact]
        public void ErrorsAreAppendedToTheErrorFile()
        {
            var error = Guid.NewGuid().ToString();
            Log.WriteError(error);
            Assert.Contains(error, File.ReadAllText(Log.ErrorFilePath));
        }

        [Fact]
        public void DurationsFallInBucketsClosedBelow()
        {
            // Each bucket holds its lower edge: 99 is below 0.1 seconds and 100 starts the next.
            // Negatives land in the lowest bucket, and 180000 opens the top one.
            Assert.Equal("0.1秒以内", (-5L).ConvertMilliseconds());
            Assert.Equal("0.1秒以内", 99L.ConvertMilliseconds());
            Assert.Equal("0.1~0.5秒", 100L.ConvertMilliseconds());
            Assert.Equal("1~1.5秒", 1499L.ConvertMilliseconds());
            Assert.Equal("1.5~2秒", 1500L.ConvertMilliseconds());
            Assert.Equal("120~180秒", 179999L.ConvertMilliseconds());
            Assert.Equal("180秒以上", 180000L.ConvertMilliseconds());
        }
    }
}
