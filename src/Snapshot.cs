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
        /// <summary>
        /// Copies a screen area into a frozen-free WPF bitmap. Coordinates and size are truncated
        /// to int, so 10.9 becomes 10.
        /// </summary>
        public static BitmapSource Take(double x, double y, double width, double height)
        {
            IntPtr hscrdc = WindowsApi.GetDesktopWindow();
            IntPtr hmemdc = WindowsApi.GetWindowDC(hscrdc);
            IntPtr hbitmap = WindowsApi.CreateCompatibleDC(hmemdc);
            IntPtr hbitmap2 = WindowsApi.CreateCompatibleBitmap(hmemdc, (int)width, (int)height);
            IntPtr hOld = WindowsApi.SelectObject(hbitmap, hbitmap2);
            // CaptureBlt also copies layered windows drawn over the area.
            WindowsApi.BitBlt(hbitmap, 0, 0, (int)width, (int)height, hmemdc, (int)x, (int)y,
                CopyPixelOperation.SourceCopy | CopyPixelOperation.CaptureBlt);
            Bitmap bitmap = Image.FromHbitmap(hbitmap2);
            // The original object is selected back before the bitmap and DC are deleted, because
            // GDI objects still selected into a DC should not be deleted.
            WindowsApi.SelectObject(hbitmap, hOld);
            WindowsApi.DeleteObject(hbitmap2);
            WindowsApi.DeleteDC(hbitmap);
            WindowsApi.ReleaseDC(hscrdc, hmemdc);
            // This second HBITMAP belongs to the caller and is freed right after the WPF copy is
            // made.
            IntPtr hBitmap = bitmap.GetHbitmap();
            bitmap.Dispose();
            BitmapSource result = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            if (!WindowsApi.DeleteObject(hBitmap))
            {
                throw new Win32Exception("gdi32.dll error occurred when deleting Hbitmap object.");
            }

            return result;
        }

        public static BitmapSource Take(Rect rect)
        {
            // Widths or heights under one pixel would truncate to zero, so null is returned rather
            // than capturing an empty area.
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
