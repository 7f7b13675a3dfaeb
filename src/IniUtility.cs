using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PPTService
{
    /// <summary>
    /// Reads and writes INI files in managed code. Section and key names are matched without
    /// regard to case, as Windows does.
    /// </summary>
    public static class IniUtility
    {
        /// <summary>
        /// Returns "" when the file, the section or the key is absent.
        /// </summary>
        public static string Read(string section, string key, string path)
        {
            if (!File.Exists(path)) return "";
            var lines = File.ReadAllLines(path).ToList();
            var index = FindKey(lines, section, key, out _);
            return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the key's value, or adds the key at the end of its section, or adds the section
        /// at the end of the file.
        /// </summary>
        public static void Write(string section, string key, string value, string path)
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            var entry = $"{key}={value}";
            var index = FindKey(lines, section, key, out var sectionEnd);
            if (index >= 0)
                lines[index] = entry;
            else if (sectionEnd >= 0)
                lines.Insert(sectionEnd, entry);
            else
            {
                lines.Add($"[{section}]");
                lines.Add(entry);
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Gives the key's line, or -1; sectionEnd is the line after the section's last entry, or
        /// -1 when the section is absent.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            var inSection = false;
            for (var i = 0; i < lines.Count; i++)
            {
                var line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section,
                        StringComparison.OrdinalIgnoreCase);
                    if (inSection) sectionEnd = i + 1;
                    continue;
                }
                if (!inSection || line.Length == 0) continue;
                sectionEnd = i + 1;
                var separator = line.IndexOf('=');
                if (separator > 0 && string.Equals(line.Substring(0, separator).Trim(), key,
                        StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
