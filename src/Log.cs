/*
 * Appends timestamped lines to error.txt in the folder returned by AppPath.LogPath(). One shared
 * lock serializes writes, so concurrent callers in this process do not interleave their lines.
 */
using System;
using System.IO;
using System.Text;

namespace PPTService
{
    public static class Log
    {
        public static readonly string ErrorFilePath = Path.Combine(AppPath.LogPath(), "error.txt");
        public static readonly string DebugFilePath = Path.Combine(AppPath.LogPath(), "debug.txt");
        private static readonly object Locker = new object();

        public static void WriteError(string error)
        {
            Write(ErrorFilePath, error);
        }

        public static void WriteDebug(string info)
        {
        }

        private static void Write(string filePath, string str)
        {
            lock (Locker)
            {
                var log = new StringBuilder();
                // Each entry is the current local time in general format, two spaces, then the
                // message, ending with a newline.
                log.AppendLine($"{DateTime.Now:G}  {str}");
                // AppendAllText creates the file if it is missing and adds to the end otherwise.
                File.AppendAllText(filePath, log.ToString());
            }

        }
    }
}
