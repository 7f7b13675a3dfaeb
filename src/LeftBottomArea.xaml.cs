/*
 * Drives the bottom-left bar with the same paging and thumbnail behaviour as the left bar, but
 * opens its slide panel with the bottom-left storyboard and slides off downwards rather than
 * leftwards. Hiding animates a Y shift over 300 ms, then collapses the bar; showing makes it
 * visible first and animates back to zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PPTService.Collection;

namespace PPTService
{
    public partial class LeftBottomArea
    {
        public LeftBottomArea()
        {
            InitializeComponent();
        }

        // 上一页
        private void Previous_Click(object sender, RoutedEventArgs e)
        {
            // Turn first, then close panels and refocus the show, then report; it reports the same
            // event as the left bar.
            PptOperator.Instance.PreviousPage();
            PlayHiddenStoryBoard();
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            FridayReporter.ReportEventImmediately(EventID.LeftRegionPreviousPage);
        }

        // 页面管理窗口显隐
        private void Thumbnail_Click(object sender, RoutedEventArgs e)
        {
            // Under WPS the click does nothing at all, not even a report.
            if (PptVersionManager.IsWps)
            {
                return;
            }

            FridayReporter.ReportEventImmediately(EventID.LeftRegionThumbnail);
            var itemsCount = ViewHelper.MainWindow.LeftSlideListBox.Items.Count;
            // Needs one thumbnail per slide; an empty list or 12 items for 13 slides only
            // refocuses the show and logs.
            if (itemsCount > 0 && itemsCount == PptOperator.Instance.SlidesCount)
            {
                // The right panel and the center buttons are hidden first, so the left thumbnail
                // panel is the only one open.
                ViewHelper.MainWindow.PlayHiddenRightSlideManagerViewStoryboard();
                ViewHelper.MainWindow.PlayHiddenLeftCenterButtonGridStoryboard();
                if (!ViewHelper.MainWindow.IsLeftSlideManagerViewShowed)
                {
                    // Only the show storyboard differs from the left bar's; closing uses the same
                    // hide storyboard.
                    ViewHelper.MainWindow.PlayStoryboard("ShowLeftBottomSlideManagerViewStoryboard");
                }
                else
                {
                    ViewHelper.MainWindow.PlayHiddenLeftSlideManagerViewStoryboard();
                }
            }
            else
            {
                WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
                Log.WriteError($"ItemsCount  {itemsCount};  SlidesCount  {PptOperator.Instance.SlidesCount}");
            }
        }

        // 下一页
        public void Next_Click(object sender, RoutedEventArgs e)
        {
            PptOperator.Instance.NextPage();
            PlayHiddenStoryBoard();
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            FridayReporter.ReportEventImmediately(EventID.LeftRegionNextPage);
        }

        // 隐藏之前显示的窗口
        private void PlayHiddenStoryBoard()
        {
            ViewHelper.MainWindow.PlayHiddenRightSlideManagerViewStoryboard();
            ViewHelper.MainWindow.PlayHiddenLeftSlideManagerViewStoryboard();
            ViewHelper.MainWindow.PlayHiddenLeftCenterButtonGridStoryboard();
        }

        // 左下角的隐藏与显示
        public void PlayHiddenOrShowLeftAreaStoryBoard(bool isHidden)
        {
            // Positive Y moves the grid down past the bottom edge: ActualHeight 60 with a bottom
            // margin of 10 gives 73.
            var marginBottom = ActualHeight + ViewHelper.MainWindow.RootGrid.Margin.Bottom + 3;
            if (!isHidden)
            {
                Visibility = Visibility.Visible;
                marginBottom = 0;
            }

            var doubleAnimation = new DoubleAnimationUsingKeyFrames();
            // One key frame at 300 ms starts from the current offset, so a reversal mid-slide
            // continues from there.
            var doubleKeyFrame = new EasingDoubleKeyFrame(marginBottom, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(300)));
            doubleAnimation.KeyFrames.Add(doubleKeyFrame);
            Storyboard.SetTarget(doubleAnimation, RootGrid);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));

            var storyboard = new Storyboard { Children = new TimelineCollection { doubleAnimation } };
            // Collapsing waits for the slide-down to finish, or the bar would vanish before it
            // moves.
            storyboard.Completed += (s, e) =>
            {
                if (isHidden)
                {
                    Visibility = Visibility.Collapsed;
                }
            };
            storyboard.Begin();
        }
    }
}
