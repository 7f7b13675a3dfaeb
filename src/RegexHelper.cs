using System.Text.RegularExpressions;

namespace PPTService
{
    public static class RegexHelper
    {
        /// <summary>
        /// True for a rooted local file path: a drive letter (C:\), a UNC share (\\server) or a
        /// path from the root (/). URLs and empty text are not local.
        /// </summary>
        public static bool IsLocalPath(string path)
        {
            return !string.IsNullOrEmpty(path) && Regex.IsMatch(path, @"^([a-zA-Z]:[\\/]|\\\\[^\\]|/)");
        }
    }
}
