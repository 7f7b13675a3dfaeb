/*
 * Drives the PptOperator singleton against live PowerPoint slide shows opened through Deck,
 * checking what it reports and which events it raises. The first and third tests change state on
 * the shared PptOperator.Instance and restore it in finally, so later tests start from the same
 * handlers and pen colour.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace PPTService.Tests
{
    public class PptOperatorTests
    {
        [Fact]
        public void ShowIsFollowedAndMovedFromBeginToEnd()
        {
            var presentation = Deck.Open(3);
            var events = new List<string>();
            var ppt = PptOperator.Instance;
            EventHandler begin = (s, e) => events.Add(
                $"begin {ppt.SlidesCount} {ppt.PptFilePath} {ppt.CurrentShowPosition} {ConfigHelper.Instance.IsShowing}");
            EventHandler next = (s, e) => events.Add($"next {ppt.CurrentShowPosition}");
            EventHandler end = (s, e) => events.Add($"end {ppt.IsShowing} {ConfigHelper.Instance.IsShowing}");
            ppt.ShowBegin += begin;
            ppt.NextSlide += next;
            ppt.ShowEnd += end;
            try
            {
                presentation.SlideShowSettings.Run();
                ppt.NextPage();
                ppt.PreviousPage();
                ppt.GotoSlide(3);
                // After this Exit no show is running.
                ppt.Exit();
                // With no show running, the acts do nothing.
                ppt.NextPage();
                ppt.Exit();
            }
            finally
            {
                ppt.ShowBegin -= begin;
                ppt.NextSlide -= next;
                ppt.ShowEnd -= end;
            }

            // The expected log traces the run. Begin sees 3 slides at position 1, then "next 1"
            // for the first slide. NextPage gives 2, PreviousPage gives 1, and GotoSlide(3) gives
            // 3. One end follows, and the calls after Exit add nothing.
            Assert.Equal(new[]
            {
                $"begin 3 {presentation.FullName} 1 True", "next 1", "next 2", "next 1", "next 3", "end False False"
            }, events);
            // Once the show ends, the stored window handle must be back to zero.
            Assert.Equal(IntPtr.Zero, ppt.SlideShowWindowIntPtr);
        }

        [Fact]
        public void GotoSlideTakesTheListPositionWithinASlideRange()
        {
            var settings = Deck.Open(6).SlideShowSettings;
            settings.RangeType = PpSlideShowRangeType.ppShowSlideRange;
            settings.StartingSlide = 3;
            settings.EndingSlide = 5;
            var window = settings.Run();

            // With the range set to slides 3 to 5, position 2 is the second slide in that list.
            // SlidesCount still counts all 6 slides of the deck.
            PptOperator.Instance.GotoSlide(2);

            Assert.Equal(2, window.View.CurrentShowPosition);
            Assert.Equal(6, PptOperator.Instance.SlidesCount);
            window.View.Exit();
        }

        [Fact]
        public void PenColourReachesThePointerOnlyWhileItIsThePen()
        {
            // PowerPoint RGB values keep red in the low byte, so this value is blue.
            const int blue = 0xFF0000;
            var window = Deck.Open(2).SlideShowSettings.Run();
            var ppt = PptOperator.Instance;
            ppt.PointerColor = blue;
            try
            {
                ppt.PointerType = PpSlideShowPointerType.ppSlideShowPointerEraser;
                ppt.UpdatePointerColor();
                // The colour is not applied while the pointer is the eraser.
                Assert.Equal(0, window.View.PointerColor.RGB);

                ppt.PointerType = PpSlideShowPointerType.ppSlideShowPointerPen;
                ppt.UpdatePointerColor();
                Assert.Equal(PpSlideShowPointerType.ppSlideShowPointerPen, window.View.PointerType);
                Assert.Equal(blue, window.View.PointerColor.RGB);
            }
            finally
            {
                // Put RedColor back on the singleton so later tests do not inherit blue.
                ppt.PointerColor = PptOperator.RedColor;
                window.View.Exit();
            }
        }
    }
}
