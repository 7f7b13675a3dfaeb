/*
 * Runs a full-screen overlay above a PowerPoint slide show, with slide thumbnail lists, page-index
 * text and button areas driven by PptOperator's ShowBegin, ShowEnd and NextSlide events. ShowBegin
 * shows the window, writes the page index and queues AnalyzePpt. AnalyzePpt fills SlideItems from
 * thumbnail files, then DoAfterAnalyzePpt starts the 300 ms UpdateTimer, which polls button state,
 * opacity, mouse tracking and window placement. ShowEnd makes the window transparent, stops
 * polling and starts a 6 s release timer that drops the thumbnails and hides the window. The
 * _isAnalyzing flag gates page-index and opacity updates while a list is being built, and
 * selection handlers are detached around every programmatic list change so that it does not jump
 * the show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Office.Interop.PowerPoint;
using Sytazo.Mcu;
using Sytazo.Windows;
using PPTService.Collection;
using PPTService.Resources.Controls;
using Rect = System.Windows.Rect;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace PPTService
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Interval of UpdateTimer in milliseconds. The overlay follows show changes at most this
        /// late, because it polls rather than being notified.
        /// </summary>
        private const int TimerSpan = 300;
        /// <summary>
        /// Delay in milliseconds between ShowEnd and releasing thumbnails. ShowBegin stops this
        /// timer, so a new show started within it keeps SlideItems and can skip re-analysis.
        /// </summary>
        private const int ReleaseTimerSpan = 6000;

        private Gesture _gesture;
        /// <summary>
        /// True from the start of AnalyzePpt until DoAfterAnalyzePpt runs. While it is set,
        /// UpdatePageIndex and UpdateWindowOpacity return early and a second AnalyzePpt call does
        /// nothing.
        /// </summary>
        private bool _isAnalyzing;
        /// <summary>
        /// One-based position within the running show; the matching list box index is one less.
        /// </summary>
        private int _currentPageIndex;
        /// <summary>
        /// File path of the last analysis, compared in AnalyzePpt so the same presentation with
        /// SlideItems still present is not rebuilt.
        /// </summary>
        private string _prePptFilePath;

        /// <summary>
        /// Registered as a dependency property so that replacing the whole collection, as
        /// SetListBoxItem and ReleaseTimerTick do, raises change notification for bindings against
        /// this window.
        /// </summary>
        public static readonly DependencyProperty SlideItemsProperty = DependencyProperty.Register(
            "SlideItems", typeof (ObservableCollection<SlideItem>), typeof (MainWindow), new PropertyMetadata(default(ObservableCollection<SlideItem>)));

        public ObservableCollection<SlideItem> SlideItems
        {
            get { return (ObservableCollection<SlideItem>) this.GetValue(SlideItemsProperty); }
            set { this.SetValue(SlideItemsProperty, value); }
        }

        /// <summary>
        /// Any opacity below 0.1 counts as hidden; ShowEnd and UpdateWindowOpacity set 0, which
        /// qualifies. While hidden, NextSlide is ignored and mouse tracking is stopped.
        /// </summary>
        private bool IsTransparent
        {
            get { return Opacity < 0.1; }
        }

        /// <summary>
        /// UpdateTimerTick does nothing while this is true; ShowBegin and ShowEnd both reset it to
        /// false.
        /// </summary>
        public bool IsExiting { get; set; }

        public DispatcherTimer UpdateTimer { get; set; }

        private readonly DispatcherTimer _releaseTimer;

        /// <summary>
        /// Read again between steps of UpdateTimerTick, so a change made during UpdateButtonState
        /// stops the rest of that tick.
        /// </summary>
        public bool IsNeedUpdateTimer { get; set; } = true;

        /// <summary>
        /// Set true only when a show storyboard completes and false when a hide completes or the
        /// high mask is clicked; the Play Hidden methods act only while it is true.
        /// </summary>
        public bool IsLeftSlideManagerViewShowed { get; set; }

        public bool IsRightSlideManagerViewShowed { get; set; }

        public MainWindow()
        {
            InitializeComponent();

            // Bindings resolve against this window's own properties, such as SlideItems.
            DataContext = this;

            // Both timers are created stopped: UpdateTimer is started by DoAfterAnalyzePpt and the
            // release timer by ShowEnd.
            UpdateTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(TimerSpan)
            };
            UpdateTimer.Tick += UpdateTimerTick;

            _releaseTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(ReleaseTimerSpan)
            };
            _releaseTimer.Tick += ReleaseTimerTick;

            Loaded += MainWindow_Loaded;

            // The tunnelling preview event reaches MainWindow_KeyDown before a focused list box
            // does; e.Handled is never set, so the child still receives the key.
            PreviewKeyDown += MainWindow_KeyDown;

            SizeChanged += MainWindow_SizeChanged;
            LocationChanged += MainWindow_LocationChanged;

            // Marking boundary feedback handled keeps WPF from shifting the window when a touch
            // pan runs past the end of a list.
            ManipulationBoundaryFeedback += (s, e) => e.Handled = true;
            LeftSlideListBox.ManipulationBoundaryFeedback += (s, e) => e.Handled = true;
            RightSlideListBox.ManipulationBoundaryFeedback += (s, e) => e.Handled = true;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Office 2016 or later puts the slide buttons in the bottom corners, with panels
            // growing from their bottom centre. Older versions use the middle of the left and
            // right edges, with panels scaling from that edge.
            if (PptVersionManager.IsOffice2016OrLater)
            {
                LeftBottomButtonGrid.Children.Add(ViewHelper.LeftBottomArea);
                RightBottomButtonGrid.Children.Add(ViewHelper.RightBottomArea);
                LeftSlideManagerViewGrid.RenderTransformOrigin = new System.Windows.Point(0.5, 1);
                RightSlideManagerViewGrid.RenderTransformOrigin = new System.Windows.Point(0.5, 1);
                LeftSlideManagerViewGrid.VerticalAlignment = VerticalAlignment.Bottom;
                RightSlideManagerViewGrid.VerticalAlignment = VerticalAlignment.Bottom;
            }
            else
            {
                LeftCenterButtonGrid.Children.Add(ViewHelper.LeftArea);
                RightCenterButtonGrid.Children.Add(ViewHelper.RightArea);
                LeftSlideManagerViewGrid.RenderTransformOrigin = new System.Windows.Point(0, 0.5);
                RightSlideManagerViewGrid.RenderTransformOrigin = new System.Windows.Point(1, 0.5);
                LeftSlideManagerViewGrid.VerticalAlignment = VerticalAlignment.Center;
                RightSlideManagerViewGrid.VerticalAlignment = VerticalAlignment.Center;
            }
            BottomCenterButtonGrid.Children.Add(ViewHelper.BottomArea);

            // Sizing to the primary screen raises SizeChanged, which picks the font size and list
            // style for this width.
            Width = SystemParameters.PrimaryScreenWidth;
            Height = SystemParameters.PrimaryScreenHeight;

            // This is the only unpaired subscription. Every later Cancel is followed by a
            // Subscribe, so each list box keeps exactly one handler.
            SubscribeSelectionChangedEvent();

            _gesture = new Gesture();
            _gesture.ChangeGestureScope();

            WindowsApi.SetPopupParameter();

            // Show events are wired only after the areas above are placed, because the handlers
            // write into them.
            PptOperator.Instance.ShowBegin += PptOperator_ShowBegin;
            PptOperator.Instance.ShowEnd += PptOperator_ShowEnd;
            PptOperator.Instance.NextSlide += PptOperator_NextSlide;
        }

        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            ResetPreWindowRect();
        }

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustFontSizeAndStyle();
        }

        public void PptOperator_ShowBegin(object sender, EventArgs e)
        {
            SyntacticSugar.TryCatchAction(
                () =>
                {
                    // The window rectangle is refreshed before the window is shown over the show.
                    WindowStateHelper.UpdateWindowRect(this);
                    // The pen call runs on the thread pool, off the UI thread.
                    Task.Factory.StartNew(
                        () =>
                        {
                            McuService.ForbiddenAndroidPen();
                        });

                    SyntacticSugar.CurrentDispatcherInvoke(
                        () =>
                        {
                            // Stopping the release timer keeps a pending release from clearing
                            // thumbnails that this show may reuse.
                            _releaseTimer?.Stop();
                            Show();
                            Activate();
                            AdjustFontSizeAndStyle();
                            ViewHelper.BottomArea?.InitializeBottomArea();
                            // The position is stored before SetPageIndex so later UpdatePageIndex
                            // and list updates start from it; SetLeftRightOpacity makes every side
                            // area visible and clickable again.
                            _currentPageIndex = PptOperator.Instance.CurrentShowPosition;
                            SetPageIndex(_currentPageIndex);
                            SetLeftRightOpacity();
                            IsExiting = false;
                            Opacity = 1;
                        });

                    // Analysis is queued on the dispatcher after the UI steps above rather than
                    // run inline.
                    SyntacticSugar.CurrentDispatcherBeginInvoke(AnalyzePpt);
                });
        }

        private void PptOperator_ShowEnd(object sender, EventArgs e)
        {
            ShowEnd();
        }

        private void PptOperator_NextSlide(object sender, EventArgs e)
        {
            SyntacticSugar.CurrentDispatcherBeginInvoke(
                () =>
                {
                    // A hidden window skips the update; UpdateWindowOpacity calls UpdatePageIndex
                    // when it becomes visible again.
                    if (IsTransparent)
                    {
                        return;
                    }
                    UpdatePageIndex();
                });
        }

        private void HighMaskButton_Click(object sender, RoutedEventArgs e)
        {
            SyntacticSugar.TryCatchAction(
                () =>
                {
                    HighMaskButton.Visibility = Visibility.Hidden;
                    PlayHiddenLeftSlideManagerViewStoryboard();
                    PlayHiddenRightSlideManagerViewStoryboard();
                    IsLeftSlideManagerViewShowed = false;
                    IsRightSlideManagerViewShowed = false;
                    // Returns the foreground to the slide-show window so that keys and input go
                    // back to PowerPoint.
                    WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
                    FridayReporter.ReportEventImmediately(EventID.CenterRegionHiddenThumbnailListBox);
                });
        }

        private void LowMaskButton_Click(object sender, MouseButtonEventArgs e)
        {
            ViewHelper.InnerBoardWindow.HiddenWindow();
            FridayReporter.ReportEventImmediately(EventID.CenterRegionHiddenInnerBoard);
        }

        /// <summary>
        /// When the show animation ends, the mask becomes visible so a tap outside closes the
        /// panel. The list selection is updated at background priority, and thumbnail analysis
        /// restarts at the highest rate from the current slide.
        /// </summary>
        private void ShowLeftSlideManagerView_OnCompleted(object sender, EventArgs e)
        {
            IsLeftSlideManagerViewShowed = true;
            HighMaskButton.Visibility = Visibility.Visible;
            (Resources["ShowLeftCenterButtonGridStoryBoard"] as Storyboard)?.Begin();
            SyntacticSugar.CurrentDispatcherBeginInvoke(DispatcherPriority.Background, UpdatePageIndex);
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            PptAnalyzer.CurrentShowPosition = _currentPageIndex;
            PptAnalyzer.StartAnalyzeAllAsync(AnalyzeRate.Highest);
        }

        private void ShowRightSlideManagerView_OnCompleted(object sender, EventArgs e)
        {
            IsRightSlideManagerViewShowed = true;
            HighMaskButton.Visibility = Visibility.Visible;
            (Resources["ShowRightCenterButtonGridStoryBoard"] as Storyboard)?.Begin();
            SyntacticSugar.CurrentDispatcherBeginInvoke(DispatcherPriority.Background, UpdatePageIndex);
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            PptAnalyzer.CurrentShowPosition = _currentPageIndex;
            PptAnalyzer.StartAnalyzeAllAsync(AnalyzeRate.Highest);
        }

        /// <summary>
        /// Hiding a panel also stops the background thumbnail analysis started when it opened.
        /// </summary>
        private void HiddenLeftSlideManagerView_OnCompleted(object sender, EventArgs e)
        {
            IsLeftSlideManagerViewShowed = false;
            HighMaskButton.Visibility = Visibility.Hidden;
            PlayHiddenLeftCenterButtonGridStoryboard();
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            PptAnalyzer.StopAnalyzeAllAsync();
        }

        private void HiddenRightSlideManagerView_OnCompleted(object sender, EventArgs e)
        {
            IsRightSlideManagerViewShowed = false;
            HighMaskButton.Visibility = Visibility.Hidden;
            PlayHiddenRightCenterButtonGridStoryboard();
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
            PptAnalyzer.StopAnalyzeAllAsync();
        }

        public void PlayHiddenLeftSlideManagerViewStoryboard()
        {
            // Guarding on the flag keeps the hide animation from replaying on a panel that is
            // already hidden.
            if (!IsLeftSlideManagerViewShowed) return;
            PlayStoryboard(PptVersionManager.IsOffice2016OrLater
                ? "HiddenLeftBottomSlideManagerViewStoryboard"
                : "HiddenLeftSlideManagerViewStoryboard");
        }

        public void PlayHiddenRightSlideManagerViewStoryboard()
        {
            if (!IsRightSlideManagerViewShowed) return;
            PlayStoryboard(PptVersionManager.IsOffice2016OrLater
                ? "HiddenRightBottomSlideManagerViewStoryboard"
                : "HiddenRightSlideManagerViewStoryboard");
        }

        public void PlayHiddenLeftCenterButtonGridStoryboard()
        {
            (Resources["HiddenLeftCenterButtonGridStoryBoard"] as Storyboard)?.Begin();
        }

        public void PlayHiddenRightCenterButtonGridStoryboard()
        {
            (Resources["HiddenRightCenterButtonGridStoryBoard"] as Storyboard)?.Begin();
        }

        /// <summary>
        /// Picks a width-specific variant by suffix: Width 1920 plays name+"1440", 3840 plays
        /// name+"3800", and 1440 plays name+"0". A width of zero or below plays nothing, and a
        /// missing resource yields null, which ?. skips.
        /// </summary>
        public void PlayStoryboard(string storyBoardName)
        {
            if (Width > 3800)
                (Resources[storyBoardName + "3800"] as Storyboard)?.Begin();
            if (Width > 1440 && Width <= 3800)
                (Resources[storyBoardName + "1440"] as Storyboard)?.Begin();
            if (Width > 0 && Width <= 1440)
                (Resources[storyBoardName + "0"] as Storyboard)?.Begin();
        }

        public void UpdatePageIndex()
        {
            // Skipped while analysis runs; DoAfterAnalyzePpt clears the flag, and the next poll or
            // event updates the index.
            if (_isAnalyzing) return;
            SyntacticSugar.TryCatchAction(
                () =>
                {
                    _currentPageIndex = PptOperator.Instance.CurrentShowPosition;
                    // A position past SlidesCount leaves the display unchanged, although
                    // _currentPageIndex has already taken that value.
                    if (_currentPageIndex > PptOperator.Instance.SlidesCount)
                        return;
                    // Positions of zero or below show as slide 1; for example, CurrentShowPosition
                    // 0 becomes 1.
                    if (_currentPageIndex <= 0)
                        _currentPageIndex = 1;
                    SetPageIndex(_currentPageIndex);
                    UpdateSlideListBoxIndex(_currentPageIndex);
                });
        }

        private void UpdateButtonState()
        {
            PptOperator.Instance.UpdatePointerColor();
            ViewHelper.BottomArea.IsInnerBoardWindowShowing = ViewHelper.InnerBoardWindow.IsShowing;
            // While the inner board is showing, the pointer-based button state is left as it is.
            if (ViewHelper.InnerBoardWindow.IsShowing)
            {
                return;
            }
            ViewHelper.BottomArea.UpdateButtonState(PptOperator.Instance.PointerType);
        }

        private void UpdateWindowOpacity()
        {
            if (_isAnalyzing) return;
            bool pptWindowShowing = WindowStateHelper.GetPptShowingState(this);
            // On the change from hidden to shown, the page index is refreshed first, because
            // NextSlide events were ignored while hidden.
            if (IsTransparent && pptWindowShowing)
            {
                UpdatePageIndex();
            }
            Opacity = pptWindowShowing ? 1 : 0;
        }


        private void UpdateSlideListBoxIndex(int index)
        {
            // The handlers are detached so that setting SelectedIndex here does not reach
            // SlideListBox_SelectionChanged and call GotoSlide. For example, slide 5 selects list
            // index 4.
            CancelSubscribeSelectionChangedEvent();
            int listBoxIndex = index - 1;
            if (LeftSlideListBox.SelectedIndex != listBoxIndex)
            {
                LeftSlideListBox.SelectedIndex = listBoxIndex;
                LeftSlideListBox.ScrollIntoView(LeftSlideListBox.SelectedItem);
                // PptAnalyzer's position moves only when the left list changes.
                PptAnalyzer.CurrentShowPosition = index;
            }
            if (RightSlideListBox.SelectedIndex != listBoxIndex)
            {
                RightSlideListBox.SelectedIndex = listBoxIndex;
                RightSlideListBox.ScrollIntoView(RightSlideListBox.SelectedItem);
            }
            SubscribeSelectionChangedEvent();
        }

        private void UpdateGestureAndMouseLineTrackState()
        {
            // Mouse tracking stops whenever the overlay is hidden, either thumbnail panel is open,
            // or the bottom area asks for it; otherwise it is started again on each tick.
            if (IsTransparent || ViewHelper.MainWindow.IsLeftSlideManagerViewShowed ||
                ViewHelper.MainWindow.IsRightSlideManagerViewShowed ||
                ViewHelper.BottomArea.IsNeedStopMouseLineTrack)
            {
                MouseHelper.Instance.Stop();
                return;
            }
            MouseHelper.Instance.Start();
        }

        public void HiddenWindow()
        {
            // The window shrinks to 1×1 and PreWindowRect.Bottom is set to 1 before Hide is
            // deferred through DispatcherTask.
            Width = 1;
            Height = 1;
            WindowStateHelper.PreWindowRect.Bottom = 1;
            DispatcherTask.Start(100, Hide);
        }

        private void AnalyzePpt()
        {
            if (_isAnalyzing)
                return;

            _isAnalyzing = true;

            SyntacticSugar.TryCatchAction(
                () =>
                {
                    string path = PptOperator.Instance.PptFilePath;
                    bool isFinished = PptAnalyzer.FindAlreadyAnalyzedFiles(path, out var files);
                    // Reuses the current list when it exists for the same file and analysis is
                    // finished. A named slide show skips the list entirely; SetListBoxItem handles
                    // only whole-deck and slide-range shows.
                    if ((SlideItems != null && path == _prePptFilePath && isFinished) ||
                        PptOperator.Instance.ShowRangeType == PpSlideShowRangeType.ppShowNamedSlideShow)
                    {
                        DoAfterAnalyzePpt();
                        return;
                    }

                    // With analysis finished, the list is built straight from the returned files,
                    // without a loading screen.
                    if (isFinished)
                    {
                        // A thumbnail that fails to load is logged and the analysis goes on, so
                        // DoAfterAnalyzePpt still clears the flag and starts the update timer.
                        SyntacticSugar.TryCatchAction(() => SetListBoxItem(files));
                        DoAfterAnalyzePpt();
                    }
                    else
                    {
                        // The loading screen covers exactly this window's bounds. Its cancel
                        // action restarts PPTService and ends this process.
                        LoadingScreen<LoadingView>.Current.Show(
                            new Rect
                            {
                                X = Left,
                                Y = Top,
                                Width = Width,
                                Height = Height
                            }, true);

                        LoadingScreen<LoadingView>.Current.UsingLoadingThread(
                            loadingView =>
                            {
                                loadingView.Start();
                                loadingView.CancelAction = () =>
                                {
                                    Restart.PPTService();
                                    System.Environment.Exit(0);
                                };
                            });

                        LoadingScreen<LoadingView>.Current.UsingLoadingThread(
                            loadingView =>
                            {
                                loadingView.Progress = 100;
                            });

                        // Builds the list from whatever thumbnails the analyzer has recorded so
                        // far; slides with no entry get no image.
                        SyntacticSugar.TryCatchAction(InitListBoxItem);

                        // The loading view hides first, then DoAfterAnalyzePpt is queued back on
                        // this dispatcher, so _isAnalyzing stays true until the loading view is
                        // gone.
                        LoadingScreen<LoadingView>.Current.UsingLoadingThread(
                            loadingView =>
                            {
                                loadingView.PushFrame();
                                LoadingScreen<LoadingView>.Current.Hide();
                                SyntacticSugar.CurrentDispatcherBeginInvoke(DoAfterAnalyzePpt);
                            });
                    }

                    // Not reached when the reuse or named-show branch returns early.
                    _prePptFilePath = path;
                });
        }

        private void ShowEnd()
        {
            SyntacticSugar.TryCatchAction(
                () =>
                {
                    SyntacticSugar.CurrentDispatcherBeginInvoke(
                        () =>
                        {
                            // Does nothing when the window is already transparent and
                            // ConfigHelper's IsNeedStart is false.
                            if (!ConfigHelper.Instance.IsNeedStart() && IsTransparent) return;

                            Opacity = 0;
                            UpdateTimer.Stop();
                            MouseHelper.Instance.Stop();
                            ViewHelper.BottomArea.UpdateButtonState(PpSlideShowPointerType.ppSlideShowPointerNone);
                            ViewHelper.InnerBoardWindow.HiddenAndClearInkCanvas();
                            PlayHiddenLeftSlideManagerViewStoryboard();
                            PlayHiddenRightSlideManagerViewStoryboard();
                            // Stop followed by Start restarts the full 6 s countdown from this
                            // moment.
                            _releaseTimer.Stop();
                            _releaseTimer.Start();
                            IsExiting = false;
                            Task.Factory.StartNew(() =>
                            {
                                McuService.OpenAndroidPen();
                            });
                           FridayReporter.ReportEventImmediately(EventID.PptShowEnd);
                        });
                });
        }

        private void ResetPreWindowRect()
        {
            // The casts truncate; for example, Left 10.7 with Width 100.6 gives Left 10 and Right
            // 111.
            WindowStateHelper.PreWindowRect = new WindowRect()
            {
                Left = (int)Left,
                Top = (int)Top,
                Right = (int)(Left + Width),
                Bottom = (int)(Top + Height)
            };
        }

        /// <summary>
        /// Width 1920 with 120 slides gives font size 11 and Style.ListBox1440; width 800 with 20
        /// slides gives 9 and Style.ListBox0. With 100 or more slides a smaller size is chosen. A
        /// width of 0 or unset (NaN) fails every test and keeps 13 and Style.ListBox1440.
        /// </summary>
        private void AdjustFontSizeAndStyle()
        {
            double fontSize = 13;
            string listBoxStyle = @"Style.ListBox1440";

            if (Width > 3800)
            {
                fontSize = PptOperator.Instance.SlidesCount >= 100 ? 20 : 30;
                listBoxStyle = @"Style.ListBox3800";
            }
            if (Width > 1440 && Width <= 3800)
            {
                fontSize = PptOperator.Instance.SlidesCount >= 100 ? 11 : 13;
                listBoxStyle = @"Style.ListBox1440";
            }
            if (Width > 0 && Width <= 1440)
            {
                fontSize = PptOperator.Instance.SlidesCount >= 100 ? 7 : 9;
                listBoxStyle = @"Style.ListBox0";
            }

            ViewHelper.LeftArea.LeftSlideIndexTextBlock.FontSize = fontSize;
            ViewHelper.RightArea.RightSlideIndexTextBlock.FontSize = fontSize;
            ViewHelper.LeftBottomArea.LeftSlideIndexTextBlock.FontSize = fontSize;
            ViewHelper.RightBottomArea.RightSlideIndexTextBlock.FontSize = fontSize;
            LeftSlideListBox.Style = Resources[listBoxStyle] as Style;
            RightSlideListBox.Style = Resources[listBoxStyle] as Style;
        }

        private void DoAfterAnalyzePpt()
        {
            SyntacticSugar.TryCatchAction(
                () =>
                {
                    // Starting the timer before clearing the flag is harmless: ticks run on this
                    // same dispatcher, so the first tick comes after this method returns.
                    UpdateTimer.Start();
                    _isAnalyzing = false;

                    MouseHelper.Instance.Start();

                    PlayHiddenLeftCenterButtonGridStoryboard();
                    PlayHiddenRightCenterButtonGridStoryboard();

                    FridayReporter.ReportEventImmediately(EventID.PptShowBegin);
                    WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
                });
        }

        private void SubscribeSelectionChangedEvent()
        {
            // += adds a second copy if called without a preceding Cancel, which would call
            // GotoSlide twice per selection.
            LeftSlideListBox.SelectionChanged += SlideListBox_SelectionChanged;
            RightSlideListBox.SelectionChanged += SlideListBox_SelectionChanged;
        }

        private void CancelSubscribeSelectionChangedEvent()
        {
            LeftSlideListBox.SelectionChanged -= SlideListBox_SelectionChanged;
            RightSlideListBox.SelectionChanged -= SlideListBox_SelectionChanged;
        }

        private void SetLeftRightOpacity()
        {
            ViewHelper.LeftArea.Opacity = 1;
            ViewHelper.RightArea.Opacity = 1;
            ViewHelper.LeftArea.IsHitTestVisible = true;
            ViewHelper.RightArea.IsHitTestVisible = true;
            ViewHelper.LeftBottomArea.Opacity = 1;
            ViewHelper.RightBottomArea.Opacity = 1;
            ViewHelper.LeftBottomArea.IsHitTestVisible = true;
            ViewHelper.RightBottomArea.IsHitTestVisible = true;
        }

        private void SetPageIndex(int index)
        {
            if (index <= 0)
            {
                index = 1;
            }

            // In a slide-range show the position is offset to the real slide number; for example,
            // StartingSlide 5 and position 2 show "6/SlidesCount". A named show shows only the
            // number.
            if (PptOperator.Instance.ShowRangeType == PpSlideShowRangeType.ppShowSlideRange)
            {
                index += PptOperator.Instance.StartingSlide - 1;
            }
            string slideIndex = PptOperator.Instance.ShowRangeType == PpSlideShowRangeType.ppShowNamedSlideShow
                ? $"{index}"
                : $"{index}/{PptOperator.Instance.SlidesCount}";
            ViewHelper.LeftArea.LeftSlideIndexTextBlock.Text = slideIndex;
            ViewHelper.RightArea.RightSlideIndexTextBlock.Text = slideIndex;
            ViewHelper.LeftBottomArea.LeftSlideIndexTextBlock.Text = slideIndex;
            ViewHelper.RightBottomArea.RightSlideIndexTextBlock.Text = slideIndex;
        }

        private void InitListBoxItem()
        {
            // The array has one slot per slide; analyzer keys are one-based slide numbers, so key
            // 3 fills items[2]. Slides not yet analyzed stay null.
            string[] items = new string[PptOperator.Instance.SlidesCount];
            foreach (KeyValuePair<int, string> keyValuePair in PptAnalyzer.AnalyzedIndexAndThumbnailFilePathDictionary)
            {
                items[keyValuePair.Key - 1] = keyValuePair.Value;
            }
            SetListBoxItem(items.ToList());
        }

        private void SetListBoxItem(List<string> files)
        {
            // A null or empty list returns before the handlers are detached, so the subscription
            // count is unchanged.
            if (files == null || !files.Any()) return;
            
            CancelSubscribeSelectionChangedEvent();
            SlideItems = new ObservableCollection<SlideItem>();

            // A whole-deck show numbers the items 1..n in file order.
            if (PptOperator.Instance.ShowRangeType == PpSlideShowRangeType.ppShowAll)
            {
                int i = 1;
                foreach (string file in files)
                {
                    CreateSlideItem(i++, file);
                }
            }

            if (PptOperator.Instance.ShowRangeType == PpSlideShowRangeType.ppShowSlideRange)
            {
                // A slide-range show reads files by absolute slide number; range 3..5 takes
                // files[2] to files[4] and creates items with Index 3, 4 and 5. Other range types
                // leave the new collection empty.
                for (int i = PptOperator.Instance.StartingSlide; i <= PptOperator.Instance.EndingSlide; ++i)
                {
                    CreateSlideItem(i, files[i - 1]);
                }
            }

            SubscribeSelectionChangedEvent();
        }

        public void UpdateListBoxItem(List<string> files)
        {
            if (SlideItems == null)
            {
                return;
            }

            // files[i] is matched with SlideItems[i] by position, and only items not yet marked
            // "True" get a new image.
            for (int i = 0; i < SlideItems.Count; i++)
            {
                if (files[i] != null && SlideItems[i].IsPptThumbnail != "True")
                {
                    var bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(files[i]));
                    SlideItems[i].BitmapImage = bitmapImage;
                    SlideItems[i].IsPptThumbnail = "True";

                }
            }
        }

        private void CreateSlideItem(int index, string filePath)
        {
            // IsPptThumbnail holds bool.ToString(), "True" or "False", the text that
            // UpdateListBoxItem compares against.
            bool isPptThumbnail = !string.IsNullOrEmpty(filePath);
            SlideItem item = new SlideItem
            {
                Index = index,
                IsPptThumbnail = isPptThumbnail.ToString(),
                BitmapImage = isPptThumbnail ? new System.Windows.Media.Imaging.BitmapImage(new Uri(filePath)) : null
            };
            SlideItems.Add(item);
        }

        /// <summary>
        /// Each tick updates button state, opacity and mouse tracking, then the window rectangle,
        /// and keeps the window above PowerPoint only while it is visible.
        /// </summary>
        private void UpdateTimerTick(object sender, EventArgs e)
        {
            if (IsExiting || !IsNeedUpdateTimer || !PptOperator.Instance.IsShowing)
            {
                return;
            }
            SyntacticSugar.TryCatchAction(
                () =>
            {
                if (!IsNeedUpdateTimer) return;
                UpdateButtonState();
                if (!IsNeedUpdateTimer) return;
                UpdateWindowOpacity();
                UpdateGestureAndMouseLineTrackState();

                WindowStateHelper.UpdateWindowRect(this);
                if (Opacity > 0)
                {
                    WindowStateHelper.MakeAppAbovePpt(this);
                }
            });
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape exits the show; Prior (PageUp), Left and Up go back; Next (PageDown), Right
            // and Down go forward.
            if (e.Key == Key.Escape)
            {
                PptOperator.Instance.Exit();
            }
            if (e.Key == Key.Prior || e.Key == Key.Left || e.Key == Key.Up)
            {
                PptOperator.Instance.PreviousPage();
            }
            if (e.Key == Key.Next || e.Key == Key.Right || e.Key == Key.Down)
            {
                PptOperator.Instance.NextPage();
            }
        }

        private void SlideListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SyntacticSugar.TryCatchAction(
                () =>
                {
                    var listBox = sender as ListBox;
                    if (listBox == null)
                    {
                        return;
                    }
                    // SelectedIndex is -1 when a selection is cleared, which gives 0 here:
                    // SetPageIndex shows it as 1, while GotoSlide receives 0.
                    int index = listBox.SelectedIndex + 1;
                    SetPageIndex(index);
                    PptOperator.Instance.GotoSlide(index);
                    FridayReporter.ReportEventImmediately(listBox.Name == "LeftSlideListBox" ? EventID.LeftRegionThumbnailListBoxItem : EventID.RightRegionThumbnailListBoxItem);
                });
        }

        private void ReleaseTimerTick(object sender, EventArgs e)
        {
            SyntacticSugar.TryCatchAction(() =>
            {
                // Stopping first makes the release a one-shot until ShowEnd starts the timer
                // again.
                _releaseTimer.Stop();
                // Every item is pointed at one shared image from ReleaseMemoryImageHelper, so no
                // item still refers to its own thumbnail bitmap.
                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(ReleaseMemoryImageHelper.GetImageFilePath()));
                if (SlideItems != null && SlideItems.Any())
                {
                    foreach (var item in SlideItems)
                    {
                        item.BitmapImage = bitmapImage;
                    }
                }
                CancelSubscribeSelectionChangedEvent();
                // With SlideItems null, the next AnalyzePpt cannot take the reuse branch and
                // rebuilds the list.
                SlideItems = null;
                SubscribeSelectionChangedEvent();
                HiddenWindow();
                GarbageCollection.Collect();
            });
        }

        private void QrGrid_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            QrImage.Visibility = Visibility.Hidden;
            QrGrid.Visibility = Visibility.Hidden;
        }
    }
}
