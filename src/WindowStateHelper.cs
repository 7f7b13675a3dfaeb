using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace PPTService
{
    /// <summary>
    /// Keeps the overlay on the slide show window.
    /// </summary>
    public static class WindowStateHelper
    {
        /// <summary>
        /// The overlay's last known rect in device-independent units.
        /// </summary>
        public static WindowRect PreWindowRect;

        /// <summary>
        /// Moves and sizes the window onto the slide show window when that has changed since the
        /// last call.
        /// </summary>
        public static void UpdateWindowRect(Window window)
        {
            if (!WindowsApi.GetWindowRect(PptOperator.Instance.SlideShowWindowIntPtr, out var rect)) return;
            var dpiFactor = ScreenHelper.DpiFactor;
            var windowRect = new WindowRect
            {
                Left = (int) (rect.Left / dpiFactor),
                Top = (int) (rect.Top / dpiFactor),
                Right = (int) (rect.Right / dpiFactor),
                Bottom = (int) (rect.Bottom / dpiFactor)
            };
            if (windowRect.Equals(PreWindowRect)) return;
            PreWindowRect = windowRect;
            window.Left = windowRect.Left;
            window.Top = windowRect.Top;
            window.Width = windowRect.Right - windowRect.Left;
            window.Height = windowRect.Bottom - windowRect.Top;
        }

        /// <summary>
        /// True while the slide show window is visible, not minimised, and the foreground window
        /// belongs to the show's process or to this one.
        /// </summary>
        public static bool GetPptShowingState(Window window)
        {
            var hWnd = PptOperator.Instance.SlideShowWindowIntPtr;
            if (!WindowsApi.IsWindowVisible(hWnd) || WindowsApi.IsIconic(hWnd)) return false;
            WindowsApi.GetWindowThreadProcessId(hWnd, out var pptProcessId);
            WindowsApi.GetWindowThreadProcessId(WindowsApi.GetForegroundWindow(), out var foregroundProcessId);
            return foregroundProcessId == pptProcessId || foregroundProcessId == Process.GetCurrentProcess().Id;
        }

        public static void MakeAppAbovePpt(Window window)
        {
            WindowsApi.SetTopmost(new WindowInteropHelper(window).Handle);
        }
    }
}
