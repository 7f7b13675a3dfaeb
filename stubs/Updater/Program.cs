// Stand-in for the product's updater and its update server, which cannot be had here. The
// server's answer is the file update.txt beside this program, holding the version on offer;
// with no such file there is no update. Nothing is downloaded or installed.
using System;
using System.IO;

namespace Updater
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string task = TaskOf(args);
            string offered = OfferedVersion();
            if (task == "check" && offered != null)
            {
                Console.WriteLine(offered);
            }
            else if (task == "update")
            {
                Console.WriteLine(offered == null ? "No update on offer." : "Would install version " + offered + ".");
            }
            return 0;
        }

        private static string TaskOf(string[] args)
        {
            int index = Array.IndexOf(args, "-task");
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : string.Empty;
        }

        private static string OfferedVersion()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update.txt");
            if (!File.Exists(file))
            {
                return null;
            }
            string version = File.ReadAllText(file).Trim();
            return version.Length == 0 ? null : version;
        }
    }
}
