using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PPTService
{
    public static class ReleaseMemoryImageHelper
    {
        /// <summary>
        /// A 1x1 blank image that thumbnails are pointed at before they are released. It is
        /// written once and reused.
        /// </summary>
        public static string GetImageFilePath()
        {
            var path = Path.Combine(AppPath.TempPath(), "release.png");
            if (!File.Exists(path))
            {
                using (var bitmap = new Bitmap(1, 1))
                {
                    bitmap.Save(path, ImageFormat.Png);
                }
            }
            return path;
        }
    }
}
