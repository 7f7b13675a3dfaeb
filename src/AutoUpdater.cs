/*
 * Runs an external Updater.exe found in the parent of the application's directory, either to ask
 * for a newer version or to install it. Check hands the query to the thread pool, reads the
 * version the updater prints and, if one was read, shows UpdateWindow on the UI thread. Update
 * starts the install run without waiting for it.
 */
using System;
using System.Diagnostics;

namespace PPTService
{
    using System.IO;
    using System.Threading;
    using System.Windows;

    internal static class AutoUpdater
    {
        private const string UpdaterName = "Updater.exe";
        /// <summary>
        /// Check starts at most this many queries per process; later calls return at once.
        /// </summary>
        private const int MaxCheckTimes = 2;
        private static int _checkTimes = 0;

        public static void Check()
        {
            if (_checkTimes >= MaxCheckTimes)
            {
                return;
            }
            _checkTimes += 1;
            ThreadPool.QueueUserWorkItem(
                (o) =>
                {
                    InnerCheck();
                }
            );
        }

        public static void Update()
        {
            InnerUpdate();
        }

        private static void InnerCheck()
        {
            // A fresh Version is 0.0 and marks that nothing was read; it is compared against again
            // at the end.
            Version newVersion = new Version();
            string updater = TryToGetUpdater();
            if (string.IsNullOrEmpty(updater))
            {
                return;
            }

            Process process = new Process()
            {
                StartInfo =
                {
                    Arguments = "-task check -type userstart -lang zh_chs",
                    WorkingDirectory = Path.GetDirectoryName(updater),
                    FileName = updater,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                },
            };
            process.OutputDataReceived += (sender, e) =>
            {
                // Every output line is tried; the last one that parses as a version wins, and
                // other lines are ignored.
                if (Version.TryParse(e.Data, out var version))
                {
                    newVersion = version;
                }
            };
            process.Start();
            process.BeginOutputReadLine();
            process.WaitForExit();
            process.Dispose();

            if (newVersion != new Version())
            {
                // Invoke blocks this pool thread until the modal dialog closes.
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        UpdateWindow updateWindow = new UpdateWindow
                        {
                            NewVersion = newVersion.ToString()
                        };
                        updateWindow.ShowDialog();
                    })
                );
            }
        }

        private static void InnerUpdate()
        {
            var updater = TryToGetUpdater();
            Process process = new Process()
            {
                StartInfo =
                {
                    Arguments = "-task update -type userstart -lang zh_chs",
                    WorkingDirectory = Path.GetDirectoryName(updater),
                    FileName = updater,
                },
            };
            process.Start();
        }

        private static string TryToGetUpdater()
        {
            // Takes the directory name twice: with a base like C:\App\Bin\ the first call only
            // drops the trailing separator, giving C:\App\Bin, and the second gives C:\App.
            var parentDir = Path.GetDirectoryName(Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ApplicationBase));
            if (!string.IsNullOrEmpty(parentDir))
            {
                var updater = Path.Combine(parentDir, UpdaterName);
                if (File.Exists(updater))
                {
                    return updater;
                }
            }
            // An empty result tells InnerCheck to skip the query.
            Log.WriteError("Updater missing.");
            return string.Empty;
        }
    }
}
