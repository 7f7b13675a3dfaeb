using System.Windows;

namespace PPTService
{
    /// <summary>
    /// Captures the pointer so moves and releases outside an element still reach it.
    /// </summary>
    public static class DeviceInput
    {
        public static void CaptureDevice(UIElement element)
        {
            element.CaptureMouse();
        }

        public static void ReleaseDeviceCapture(UIElement element)
        {
            element.ReleaseMouseCapture();
        }
    }
}
