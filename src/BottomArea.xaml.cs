/*
 * Handles the tool bar under the show: each button reports its event, then changes the show's
 * pointer, toggles the colour popup or the inner board, or opens a window owned by the main
 * window. Pointer changes all pass through SetPointerType, which writes the pointer to
 * PptOperator, re-syncs the Select, Pen and Rubber toggles, and gives focus back to the slide show
 * window. Colour buttons close the popup, store the colour and switch to the pen.
 * InitializeBottomArea resets the bar to the pointer the show currently reports.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using PPTService.Collection;

namespace PPTService
{
    /// <summary>
    /// The tool bar under the show. The windows it opens are owned by the main window, so they stay
    /// above it while it is pushed topmost on every tick.
    /// </summary>
    public partial class BottomArea
    {
        // Office RGB values: red + green * 256 + blue * 65536.
        private const int BlackColor = 0x000000;
        /// <summary>
        /// Blue 255 gives 255 * 65536 = 0xFF0000; the red constant in PptOperator is 0x0000FF by
        /// the same rule.
        /// </summary>
        private const int BlueColor = 0xFF0000;

        /// <summary>
        /// Resolved once against the program folder, not the working folder, and handed to each new
        /// QrWindow.
        /// </summary>
        private static readonly string ShareImagePath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "share.png");

        public BottomArea()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only. The board toggle follows the inner board window.
        /// </summary>
        public bool IsInnerBoardWindowShowing { set { InnerBoardButton.IsChecked = value; } }

        /// <summary>
        /// While the pen or the rubber is the tool, drags draw on the slide and are no swipes.
        /// </summary>
        public bool IsNeedStopMouseLineTrack => PenButton.IsChecked == true || RubberButton.IsChecked == true;

        /// <summary>
        /// Closes the colour popup, clears the board toggle and checks the tool for the current
        /// pointer; with no show running PointerType reads as none, so no tool stays checked.
        /// </summary>
        public void InitializeBottomArea()
        {
            ColorPopup.IsOpen = false;
            InnerBoardButton.IsChecked = false;
            UpdateButtonState(PptOperator.Instance.PointerType);
        }

        /// <summary>
        /// Checks the tool that matches the pointer; any other pointer checks none.
        /// </summary>
        public void UpdateButtonState(PpSlideShowPointerType pointerType)
        {
            // Each toggle is set by its own comparison, so exactly one of the three, or none, ends
            // up checked; both arrow kinds count as Select.
            SelectButton.IsChecked = pointerType == PpSlideShowPointerType.ppSlideShowPointerArrow ||
                                     pointerType == PpSlideShowPointerType.ppSlideShowPointerAutoArrow;
            PenButton.IsChecked = pointerType == PpSlideShowPointerType.ppSlideShowPointerPen;
            RubberButton.IsChecked = pointerType == PpSlideShowPointerType.ppSlideShowPointerEraser;
        }

        private void SelectButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionSelect);
            SetPointerType(PpSlideShowPointerType.ppSlideShowPointerArrow);
        }

        private void PenButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionPen);
            SetPointerType(PpSlideShowPointerType.ppSlideShowPointerPen);
        }

        private void ColorDiskButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionColorDisk);
            // Only opens or closes the popup; the pointer stays as it is until a colour is picked.
            ColorPopup.IsOpen = !ColorPopup.IsOpen;
        }

        private void BlackPenButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionBlackPen);
            SetPenColor(BlackColor);
        }

        private void BluePenButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionBluePen);
            SetPenColor(BlueColor);
        }

        private void RedPenButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionRedPen);
            SetPenColor(PptOperator.RedColor);
        }

        private void RubberButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionRubber);
            SetPointerType(PpSlideShowPointerType.ppSlideShowPointerEraser);
        }

        private void MagnifierButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionMagnifier);
            // Each click opens a new magnifier; ownership keeps it above the topmost main window.
            new Magnifier { Owner = ViewHelper.MainWindow }.Show();
        }

        private void InnerBoardButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The toggle has already flipped when Click fires, so IsChecked is the state the user
            // asked for.
            if (InnerBoardButton.IsChecked == true)
            {
                FridayReporter.ReportEventImmediately(EventID.BottomRegionOpenInnerBoard);
                ViewHelper.InnerBoardWindow.ShowWindow();
            }
            else
            {
                FridayReporter.ReportEventImmediately(EventID.BottomRegionCloseInnerBoard);
                ViewHelper.InnerBoardWindow.HiddenWindow();
            }
        }

        private void RecommendationButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionRecommendation);
            new RecommendationWindow { Owner = ViewHelper.MainWindow }.Show();
        }

        private void ShareButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionShare);
            new QrWindow(ShareImagePath) { Owner = ViewHelper.MainWindow }.Show();
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.BottomRegionExit);
            // Ends the running show through its view; nothing happens when no show runs.
            PptOperator.Instance.Exit();
        }

        private void SetPenColor(int color)
        {
            // The colour is only stored on PptOperator here; UpdatePointerColor is what puts it on
            // the pen, and only while the pen is the pointer.
            ColorPopup.IsOpen = false;
            PptOperator.Instance.PointerColor = color;
            SetPointerType(PpSlideShowPointerType.ppSlideShowPointerPen);
        }

        /// <summary>
        /// Sets the show's pointer, then hands focus back to the show as the side areas do.
        /// </summary>
        private void SetPointerType(PpSlideShowPointerType pointerType)
        {
            PptOperator.Instance.PointerType = pointerType;
            // The toggles follow the requested pointer even when no show runs and PptOperator
            // drops the value.
            UpdateButtonState(pointerType);
            WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr);
        }
    }
}
