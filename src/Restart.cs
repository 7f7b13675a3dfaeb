using System.Diagnostics;
using PPTService.Collection;

namespace PPTService
{
    public static class Restart
    {
        /// <summary>
        /// Starts this program again. The caller ends the current process.
        /// </summary>
        public static void PPTService()
        {
            FridayReporter.ReportEventImmediately(EventID.Restart);
            Process.Start(Process.GetCurrentProcess().MainModule.FileName);
        }
    }
}
