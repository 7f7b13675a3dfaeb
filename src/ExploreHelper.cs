using System.Diagnostics;

namespace PPTService
{
    public static class ExploreHelper
    {
        /// <summary>
        /// Opens the link in the default browser.
        /// </summary>
        public static void OpenLink(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
