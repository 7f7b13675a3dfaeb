using System.Runtime.InteropServices;

namespace PPTService
{
    /// <summary>
    /// A Win32 RECT: Right and Bottom are edges, not sizes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WindowRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
