/*
 * Shows a small window with the app version and three link buttons, each of which reports its own
 * event, opens its address and then closes the window. Clicking the background only plays a shake
 * animation, and the window also closes itself when the slideshow ends.
 */
using System.Windows;
using PPTService.Collection;

namespace PPTService
{
    public partial class RecommendationWindow : Window
    {
        /// <summary>
        /// These are the addresses opened by the link buttons below, one per button.
        /// </summary>
        private static readonly string MoreInfoWebsite = "http://www.edu-portal.example/";
        private static readonly string EducationInfoWebsite = "http://forum.edu-portal.example/";
        private static readonly string DownloadWebsiteEasiNote5 = "http://download.edu-portal.example/download/file?code=EasiNote5";

        public RecommendationWindow()
        {
            InitializeComponent();
            VersionTextBlock.Text = App.Version;
            // Lets an ending slideshow close this window through the dispatcher, until it closes.
            PptOperator.Instance.ShowEnd += Instance_ShowEnd;
            // Unsubscribing on Closed stops the shared PptOperator instance from keeping a
            // reference to this window after it closes.
            Closed += (s, e) => PptOperator.Instance.ShowEnd -= Instance_ShowEnd;
        }

        private void Instance_ShowEnd(object sender, System.EventArgs e)
        {
            SyntacticSugar.CurrentDispatcherBeginInvoke(Close);
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MoreInfoButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The event is reported before the link opens, so it is sent even if opening the link
            // throws.
            FridayReporter.ReportEventImmediately(EventID.RecommendationWindowMoreInfo);
            ExploreHelper.OpenLink(MoreInfoWebsite);
            Close();
        }

        private void EducationInfoButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.RecommendationWindowEducationInfo);
            ExploreHelper.OpenLink(EducationInfoWebsite);
            Close();
        }

        private void DownloadButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.RecommendationWindowDownload);
            ExploreHelper.OpenLink(DownloadWebsiteEasiNote5);
            Close();
        }

        private void BackgroundButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The storyboard is looked up by key; a missing resource, or one that is not a
            // Storyboard, gives null and nothing plays.
            var storyboard = Resources["Storyboard.Shake"] as System.Windows.Media.Animation.Storyboard;
            storyboard?.Begin();
        }
    }
}
