/*
 * Code-behind for a panel on the right of the slide-show screen. The previous and next buttons
 * move the slide show through the PptOperator singleton, hide the main window's slide manager
 * views and center button grid, bring the slide-show window back to the foreground, and report an
 * event. The thumbnail button opens or closes the right slide manager view, but only when its list
 * matches the presentation. PlayHiddenOrShowLeftAreaStoryBoard slides RootGrid sideways off screen
 * or back into place over 300 ms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PPTService.Collection;

namespace PPTService
{
    public partial class RightArea
    {
        public RightArea()
        {
            InitializeComponent();
        }

        // 上一页
        private void Previous_Click(object sender, RoutedEventArgs e)
        {
            PptOperator.Instance.PreviousPage();
            PlayHiddenStoryBoard();
            // Clicking the button activates this window, so the slide-show window is made the
            // foreground window again after every page turn.
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            FridayReporter.ReportEventImmediately(EventID.RightRegionPreviousPage);
        }

        // 页面管理窗口显隐
        private void Thumbnail_Click(object sender, RoutedEventArgs e)
        {
            // Under WPS the method returns before reporting, so no thumbnail event is sent there.
            if (PptVersionManager.IsWps)
            {
                return;
            }

            FridayReporter.ReportEventImmediately(EventID.RightRegionThumbnail);
            var itemsCount = ViewHelper.MainWindow.RightSlideListBox.Items.Count;
            // The view is used only when the list is non-empty and has one item per slide. For
            // example, 10 items against 12 slides logs both counts and just refocuses the slide
            // show.
            if (itemsCount > 0 && itemsCount == PptOperator.Instance.SlidesCount)
            {
                // The left manager view and the center grid are hidden first, so at most the right
                // view stays visible after the toggle.
                ViewHelper.MainWindow.PlayHiddenLeftSlideManagerViewStoryboard();
                ViewHelper.MainWindow.PlayHiddenRightCenterButtonGridStoryboard();
                if (!ViewHelper.MainWindow.IsRightSlideManagerViewShowed)
                {
                    ViewHelper.MainWindow.PlayStoryboard("ShowRightSlideManagerViewStoryboard");
                }
                else
                {
                    ViewHelper.MainWindow.PlayHiddenRightSlideManagerViewStoryboard();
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
            FridayReporter.ReportEventImmediately(EventID.RightRegionNextPage);
        }

        // 隐藏之前显示的窗口
        private void PlayHiddenStoryBoard()
        {
            ViewHelper.MainWindow.PlayHiddenLeftSlideManagerViewStoryboard();
            ViewHelper.MainWindow.PlayHiddenRightSlideManagerViewStoryboard();
            ViewHelper.MainWindow.PlayHiddenRightCenterButtonGridStoryboard();
        }

        // 右侧的隐藏与显示
        public void PlayHiddenOrShowLeftAreaStoryBoard(bool isHidden)
        {
            // The hidden offset is the panel width plus the root grid's left margin plus 3. For
            // example, a width of 60 and a margin of 10 give X = 73. Showing makes the panel
            // visible first and targets 0.
            var marginLeft = ActualWidth + ViewHelper.MainWindow.RootGrid.Margin.Left + 3;
            if (!isHidden)
            {
                Visibility = Visibility.Visible;
                marginLeft = 0;
            }

            var doubleAnimation = new DoubleAnimationUsingKeyFrames();
            // There is only one key frame, at 300 ms, so X moves from its current value and a
            // toggle in mid-slide continues from wherever the panel is.
            var doubleKeyFrame = new EasingDoubleKeyFrame(marginLeft, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(300)));
            doubleAnimation.KeyFrames.Add(doubleKeyFrame);
            Storyboard.SetTarget(doubleAnimation, RootGrid);
            // This path needs RootGrid's RenderTransform to be a TranslateTransform.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));

            var storyboard = new Storyboard { Children = new TimelineCollection { doubleAnimation } };
            // The panel is collapsed only after the slide-out finishes, so the motion stays
            // visible; the show path already set Visible.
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
