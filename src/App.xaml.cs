using System.Diagnostics;
using System.Reflection;
using System.Windows;
using PPTService.Collection;

namespace PPTService
{
    public partial class App
    {
        public static string Version => Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// The program sits hidden until a show begins: the main window is shown transparent only
        /// so that its Loaded handler subscribes to the show events.
        /// </summary>
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            var stopwatch = Stopwatch.StartNew();
            FridayReporter.Initialize("PPTService", Version);
            // Attaches to PowerPoint and detects the Office version, which Loaded reads.
            _ = PptOperator.Instance;
            ViewHelper.MainWindow.Opacity = 0;
            ViewHelper.MainWindow.Show();
            ViewHelper.MainWindow.HiddenWindow();
            AutoUpdater.Check();
            FridayReporter.ReportEventDelayed(EventID.StartTime, stopwatch.ElapsedMilliseconds.ConvertMilliseconds());
        }
    }
}
