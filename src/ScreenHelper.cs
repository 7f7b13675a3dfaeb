using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace PPTService
{
    public static class ScreenHelper
    {
        /// <summary>
        /// The system DPI over 96: physical pixels per device-independent unit, 2 at 192 DPI.
        /// </summary>
        public static double DpiFactor
        {
            get
            {
                using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    return graphics.DpiX / 96d;
                }
            }
        }

        /// <summary>
        /// The bounds of the screen that holds the window, in device-independent units.
        /// </summary>
        public static Rect GetScreenBoundsByWindow(Window window)
        {
            var bounds = Screen.FromHandle(new WindowInteropHelper(window).Handle).Bounds;
            var dpiFactor = DpiFactor;
            return new Rect(bounds.X / dpiFactor, bounds.Y / dpiFactor, bounds.Width / dpiFactor,
                bounds.Height / dpiFactor);
        }
    }
}
