using System;
using System.IO;

namespace PPTService
{
    /// <summary>
    /// Folders the program writes to. Each call creates its folder when it is missing.
    /// </summary>
    public static class AppPath
    {
        public static string RootPath()
        {
            return CreateFolder(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PPTService"));
        }

        public static string LogPath()
        {
            return CreateFolder(Path.Combine(RootPath(), "Log"));
        }

        public static string TempPath()
        {
            return CreateFolder(Path.Combine(Path.GetTempPath(), "PPTService"));
        }

        private static string CreateFolder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
