using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace PPTService.Tests
{
    public class PptAnalyzerTests
    {
        /// <summary>
        /// Keys are sorted because a dictionary gives no order to compare against a range.
        /// </summary>
        private static int[] AnalyzedSlides() =>
            PptAnalyzer.AnalyzedIndexAndThumbnailFilePathDictionary.Keys.OrderBy(index => index).ToArray();

        [Fact]
        public void RangeExportKeepsItsWholeWindowAtBothEdges()
        {
            var window = Deck.Open(10).SlideShowSettings.Run();
            var path = PptOperator.Instance.PptFilePath;

            // In a 10-slide deck, position 2 exports 1 to 9 and position 9 exports 2 to 10. The
            // nine-slide window is moved inward, not cut short, at either edge.
            Assert.True(PptAnalyzer.PptExportRangeImage(path, null, 2));
            Assert.Equal(Enumerable.Range(1, 9), AnalyzedSlides());

            // Cleared so that the second assertion sees only the second export's slides.
            PptAnalyzer.AnalyzedIndexAndThumbnailFilePathDictionary.Clear();
            Assert.True(PptAnalyzer.PptExportRangeImage(path, null, 9));
            Assert.Equal(Enumerable.Range(2, 9), AnalyzedSlides());
            Assert.True(File.Exists(Path.Combine(PptAnalyzer.ThumbnailFilePath, "10.jpg")));
            window.View.Exit();
        }

        [Fact]
        public void LinkRequestRefusesOnlyAWindowWhollyOutsideTheDeck()
        {
            var window = Deck.Open(5).SlideShowSettings.Run();

            // In a 5-slide deck, -4 and 10 are refused and export nothing. 8 lies past the end,
            // yet it is accepted, exports all five slides and becomes the show position.
            Assert.False(PptAnalyzer.VelsatecLinkRequest(-4));
            Assert.False(PptAnalyzer.VelsatecLinkRequest(10));
            Assert.Empty(AnalyzedSlides());

            Assert.True(PptAnalyzer.VelsatecLinkRequest(8));
            Assert.Equal(Enumerable.Range(1, 5), AnalyzedSlides());
            Assert.Equal(8, PptAnalyzer.CurrentShowPosition);
            window.View.Exit();
        }

        [Fact]
        public void SecondShowOfTheSameFileReusesItsThumbnailsInSlideOrder()
        {
            var presentation = Deck.Open(11);
            var window = presentation.SlideShowSettings.Run();
            PptAnalyzer.PptExportAllImages(presentation.FullName, null, out var exported);
            window.View.Exit();

            window = presentation.SlideShowSettings.Run();

            Assert.True(PptAnalyzer.FindAlreadyAnalyzedFiles(presentation.FullName, out var found));
            // Eleven slides test numeric order: 1.jpg to 11.jpg, not 1, 10, 11, 2 as the names
            // would sort as text.
            Assert.Equal(Enumerable.Range(1, 11).Select(index => index + ".jpg"), found.Select(Path.GetFileName));
            Assert.Equal(exported, found);
            Assert.Equal(Enumerable.Range(1, 11), AnalyzedSlides());
            // A path never exported, here a web address, finds nothing and gives an empty list.
            Assert.False(PptAnalyzer.FindAlreadyAnalyzedFiles("http://example.com/deck.pptx", out var none));
            Assert.Empty(none);
            window.View.Exit();
        }

        [Fact]
        public void BackgroundAnalysisExportsEverySlide()
        {
            var window = Deck.Open(5).SlideShowSettings.Run();
            PptAnalyzer.CurrentShowPosition = 3;

            PptAnalyzer.StartAnalyzeAllAsync(AnalyzeRate.Highest);
            var deadline = DateTime.Now.AddSeconds(30);
            while (PptAnalyzer.IsAnalyzeAllAsyncRunning && DateTime.Now < deadline) Thread.Sleep(50);

            Assert.Equal(Enumerable.Range(1, 5), AnalyzedSlides());
            window.View.Exit();
        }

        [Fact]
        public void FourByThreeDeckGivesFourByThreeThumbnails()
        {
            var presentation = Deck.Open(1);
            presentation.PageSetup.SlideWidth = 720;
            presentation.PageSetup.SlideHeight = 540;
            var window = presentation.SlideShowSettings.Run();

            // A slide of 720 by 540 points gives a rate of 4/3 to three places, and the exported
            // thumbnail is 720 pixels wide.
            Assert.Equal(4d / 3, PptAnalyzer.ThumbnailRate, 3);
            Assert.True(PptAnalyzer.PptExportRangeImage(presentation.FullName, null, 1, 0));
            using (var image = Image.FromFile(PptAnalyzer.AnalyzedIndexAndThumbnailFilePathDictionary[1]))
            {
                Assert.Equal(720, image.Width);
            }
            window.View.Exit();
        }
    }
}
