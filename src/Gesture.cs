using System;
using System.Drawing;
using PPTService.Collection;

namespace PPTService
{
    /// <summary>
    /// Turns the page on a horizontal swipe across the slide show window: leftwards to the next
    /// slide, rightwards to the previous one.
    /// </summary>
    public class Gesture
    {
        private const uint GaRoot = 2;

        /// <summary>
        /// A swipe must run at least this far, in device-independent units, and more than twice
        /// as far across as up or down.
        /// </summary>
        private const int MinSwipeLength = 80;

        /// <summary>
        /// Scopes the gesture to the slide show window, whichever show is running when a line is
        /// drawn.
        /// </summary>
        public void ChangeGestureScope()
        {
            MouseHelper.Instance.MouseLineTracked -= MouseHelper_MouseLineTracked;
            MouseHelper.Instance.MouseLineTracked += MouseHelper_MouseLineTracked;
        }

        private void MouseHelper_MouseLineTracked(Point start, Point end)
        {
            var showWindow = PptOperator.Instance.SlideShowWindowIntPtr;
            if (showWindow == IntPtr.Zero ||
                WindowsApi.GetAncestor(WindowsApi.WindowFromPoint(start), GaRoot) != showWindow) return;
            var deltaX = end.X - start.X;
            var deltaY = end.Y - start.Y;
            if (Math.Abs(deltaX) < MinSwipeLength * ScreenHelper.DpiFactor || Math.Abs(deltaX) <= 2 * Math.Abs(deltaY))
                return;
            if (deltaX < 0)
            {
                PptOperator.Instance.NextPage();
                FridayReporter.ReportEventImmediately(EventID.GestureNextPage);
            }
            else
            {
                PptOperator.Instance.PreviousPage();
                FridayReporter.ReportEventImmediately(EventID.GesturePreviousPage);
            }
        }
    }
}
