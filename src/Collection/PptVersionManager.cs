/*
 * Detects whether the presentation program at a given path is Office or WPS, and which version,
 * keeping the result in static fields that other code reads. UpdatePptApplicationInfo checks the
 * lowercased full path for keywords, trying Office first. For Office it maps the version string to
 * an OfficeVersion name, and for WPS it takes the first four-part dotted number in the path. If
 * neither matches, both fields are cleared.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace PPTService.Collection
{
    public static class PptVersionManager
    {
        private static readonly object Locker = new object();

        private static string _version;
        private static string _softwareType;
        
        public static bool IsWps => _softwareType == "wps";

        public static string Version
        {
            get
            {
                // Example: a WPS path with no four-part number stores "", which this reports as
                // "Unknown".
                if (!string.IsNullOrWhiteSpace(_version))
                {
                    return _version;
                }

                return OfficeVersion.Unknown.ToString();
            }
        }

        /// <summary>
        /// Null until a path matches, and again after a path that matches neither program.
        /// </summary>
        public static string SoftwareType => _softwareType;

        public static bool IsOffice2016OrLater { get; private set; }

        public static void UpdatePptApplicationInfo(string path, string versionInfo)
        {
            lock (Locker)
            {
                // Cleared first so a WPS or older Office result does not keep a true flag from an
                // earlier call.
                IsOffice2016OrLater = false;
                // Lower-casing makes the keyword checks case-insensitive; Path.GetFullPath throws
                // on a null or invalid path.
                var fullPath = Path.GetFullPath(path).ToLower();
                // Office is tried first, so a path containing both "microsoft" and "wps" counts as
                // Office.
                if (TryGetOfficeVersion(fullPath, versionInfo, out var version))
                {
                    _softwareType = "office";
                    _version = version;
                    return;
                }

                if (TryGetWpsVersion(fullPath, out version))
                {
                    _softwareType = "wps";
                    _version = version;
                    return;
                }

                _version = null;
                _softwareType = null;
            }
        }

        private static bool TryGetOfficeVersion(string path, string versionInfo, out string version)
        {
            version = null;
            if (!path.Contains("powerpoint") && !path.Contains("microsoft"))
            {
                return false;
            }

            // Only these five strings are mapped; any other versionInfo still counts as Office
            // with a null version, which Version reports as "Unknown". Example: "16.0" gives
            // "Office2016" and sets IsOffice2016OrLater.
            switch (versionInfo)
            {
                case "12.0":
                    version = OfficeVersion.Office2007.ToString();
                    break;
                case "14.0":
                    version = OfficeVersion.Office2010.ToString();
                    break;
                case "15.0":
                    version = OfficeVersion.Office2013.ToString();
                    break;
                case "16.0":
                    version = OfficeVersion.Office2016.ToString();
                    IsOffice2016OrLater = true;
                    break;
                case "17.0":
                    version = OfficeVersion.Office2019.ToString();
                    IsOffice2016OrLater = true;
                    break;
            }

            return true;
        }

        private static bool TryGetWpsVersion(string path, out string version)
        {
            version = null;
            if (!path.Contains("kingsoft") && !path.Contains("wps") && !path.Contains("wpp"))
            {
                return false;
            }

            var match = Regex.Match(path, @"(\d+\.){3}\d+");
            version = match.Value;
            return true;
        }
    }
}
