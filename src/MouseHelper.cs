using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PPTService
{
    /// <summary>
    /// A low-level mouse hook that follows each left-button line from press to release, wherever
    /// on the screen it is drawn. Points are in physical pixels.
    /// </summary>
    public class MouseHelper
    {
        public static MouseHelper Instance { get; } = new MouseHelper();

        /// <summary>
        /// Kept in a field so the collector does not free the callback while Windows holds it.
        /// </summary>
        private readonly WindowsApi.LowLevelMouseProc _hookProc;
        private IntPtr _hook = IntPtr.Zero;
        private Point? _lineStart;

        /// <summary>
        /// Raised on release with the press point and the release point.
        /// </summary>
        public event Action<Point, Point> MouseLineTracked;

        private MouseHelper()
        {
            _hookProc = HookProc;
        }

        /// <summary>
        /// Installs the hook; does nothing when it is installed already.
        /// </summary>
        public void Start()
        {
            if (_hook != IntPtr.Zero) return;
            using (var module = Process.GetCurrentProcess().MainModule)
            {
                _hook = WindowsApi.SetWindowsHookEx(WindowsApi.WhMouseLl, _hookProc,
                    WindowsApi.GetModuleHandle(module.ModuleName), 0);
            }
        }

        /// <summary>
        /// Removes the hook; does nothing when none is installed.
        /// </summary>
        public void Stop()
        {
            if (_hook == IntPtr.Zero) return;
            WindowsApi.UnhookWindowsHookEx(_hook);
            _hook = IntPtr.Zero;
            _lineStart = null;
        }

        private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                // The hook data starts with the pointer's screen position.
                var point = new Point(Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4));
                if (wParam.ToInt32() == WindowsApi.WmLButtonDown)
                {
                    _lineStart = point;
                }
                else if (wParam.ToInt32() == WindowsApi.WmLButtonUp && _lineStart.HasValue)
                {
                    var start = _lineStart.Value;
                    _lineStart = null;
                    // Handed on later from the dispatcher: the hook must return quickly, and no COM
                    // call may be made from inside it.
                    SyntacticSugar.CurrentDispatcherBeginInvoke(
                        () => SyntacticSugar.TryCatchAction(() => MouseLineTracked?.Invoke(start, point)));
                }
            }
            return WindowsApi.CallNextHookEx(_hook, nCode, wParam, lParam);
        }
    }
}
