/*
 * Captures a rectangle of the screen into a WPF BitmapSource through GDI calls wrapped by
 * WindowsApi. The Rect and Rectangle overloads both funnel into the coordinate overload. That
 * overload copies the desktop pixels into a memory bitmap, then passes them through a GDI+ Bitmap
 * and a second HBITMAP into the BitmapSource, releasing each GDI handle it creates along the way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace PPTService
{
    public static class Snapshot
    {
        public static BitmapSource Take(double x, double y, double width, double height)
        {
            IntPtr desktopWindow = WindowsApi.GetDesktopWindow();
            IntPtr screenDc = WindowsApi.GetWindowDC(desktopWindow);
            IntPtr memoryDc = WindowsApi.CreateCompatibleDC(screenDc);
            // The casts truncate the coordinates, so a width of 100.9 captures 100 pixels.
            IntPtr screenBitmap = WindowsApi.CreateCompatibleBitmap(screenDc, (int)width, (int)height);
            IntPtr oldObject = WindowsApi.SelectObject(memoryDc, screenBitmap);
            // CaptureBlt makes the copy include layered windows drawn over the desktop.
            WindowsApi.BitBlt(memoryDc, 0, 0, (int)width, (int)height, screenDc, (int)x, (int)y,
                CopyPixelOperation.SourceCopy | CopyPixelOperation.CaptureBlt);
            Bitmap bitmap = Image.FromHbitmap(screenBitmap);
            // The original object is selected back first, so the capture bitmap is no longer
            // selected into the memory DC when it is deleted.
            WindowsApi.SelectObject(memoryDc, oldObject);
            WindowsApi.DeleteObject(screenBitmap);
            WindowsApi.DeleteDC(memoryDc);
            WindowsApi.ReleaseDC(desktopWindow, screenDc);
            // GetHbitmap makes a new GDI handle owned by this method, which must be deleted once
            // WPF has copied it.
            IntPtr copiedBitmap = bitmap.GetHbitmap();
            bitmap.Dispose();
            BitmapSource result = Imaging.CreateBitmapSourceFromHBitmap(
                copiedBitmap,
                IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            // A failed delete throws even though the BitmapSource was already built.
            if (!WindowsApi.DeleteObject(copiedBitmap))
            {
                throw new Win32Exception("gdi32.dll error occurred when deleting Hbitmap object.");
            }

            return result;
        }

        public static BitmapSource Take(Rect rect)
        {
            // A width or height under one pixel, such as 0.5, returns null instead of capturing.
            if (Math.Abs(rect.Width) < 1 || Math.Abs(rect.Height) < 1)
                return null;
            return Take(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static BitmapSource Take(Rectangle rectangle)
        {
            return Take(new Rect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
        }
    }
}
