/*
 * Shows a full-screen window over every monitor with a frozen screenshot as its background and a
 * movable, resizable square lens that shows a zoomed part of that same screenshot. On load the
 * lens is centred on the main window's screen, then the snapshot is taken and the window is
 * stretched over the virtual screen. Mouse drags move the lens, corner thumbs resize it about its
 * centre, and touch manipulation or the wheel change the zoom. Every move or resize ends in
 * UpdateMagnifierImageViewBox, which turns the lens's canvas rectangle into a pixel region of the
 * snapshot. Escape, the close button or PptOperator's ShowEnd close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PPTService.Collection;

namespace PPTService
{
    /// <summary>
    ///     Magnifier.xaml 的交互逻辑
    /// </summary>
    public partial class Magnifier : Window
    {
        /// <summary>
        /// Static, so every Magnifier shares these; AdjustButtonBorderMargin sets them from the
        /// window height and AdjustButtonPosition reads them when placing the button bar.
        /// </summary>
        private static int _buttonBorderVerticalAlignmentMargin = 40;
        private static int _buttonBorderHorizontalAlignmentMargin = 55;

        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        private double _enlargementFactor = 2;

        /// <summary>
        /// Set only while a corner thumb is pressed; MagnifierBorder_OnMouseMove ignores input
        /// unless it is set.
        /// </summary>
        private bool _isMagnifierBorderMouseLeftButtonDown;

        /// <summary>
        /// Set only while the lens body is pressed; MagnifierRectangle_OnMouseMove ignores input
        /// unless it is set.
        /// </summary>
        private bool _isMagnifierRectangleMouseLeftButtonDown;
        /// <summary>
        /// Lens size at the moment a resize begins; each move computes the new size from this plus
        /// the total mouse offset, not from the previous step.
        /// </summary>
        private double _magnifierBorderHeight;
        private double _magnifierBorderWidth;

        /// <summary>
        /// Enlarge rejects any step that would leave the range [_minEnlargementFactor,
        /// _maxEnlargementFactor] instead of clamping to it.
        /// </summary>
        private double _maxEnlargementFactor = 3;

        private double _minEnlargementFactor = 1;
        /// <summary>
        /// Mouse position in window coordinates and RootGrid's canvas position when a drag starts;
        /// moves are measured from these.
        /// </summary>
        private Point _mouseStartPoint;
        private Point _rectangleStartPoint;

        #region Initialize

        public Magnifier()
        {
            InitializeComponent();
            // Points XAML bindings at the window itself.
            DataContext = this;

            Loaded += Magnifier_Loaded;
            Unloaded += Magnifier_Unloaded;

            // Any resize or move of the window snaps it back over the virtual screen and
            // recomputes button margins and lens size.
            SizeChanged += (s, e) => { SetWindowRect(); };

            LocationChanged += (s, e) => { SetWindowRect(); };

            PreviewKeyDown += Magnifier_PreviewKeyDown;

            CloseButton.Click += (s, e) =>
            {
                Close();
                FridayReporter.ReportEventImmediately(EventID.MagnifierExit);
            };
        }

        /// <summary>
        /// RootGrid.ActualWidth/ActualHeight are only meaningful after layout, which is why
        /// centring happens in Loaded rather than the constructor.
        /// </summary>
        private void Magnifier_Loaded(object sender, RoutedEventArgs e)
        {
            SetMagnifierShapeToRectangle();

            var primaryScreenBounds = ScreenHelper.GetScreenBoundsByWindow(Application.Current.MainWindow);
            // Centres RootGrid on the screen in window coordinates: screen.Left - window.Left +
            // (screen.Width - grid width) / 2; for a screen at 0 that is 1920 wide, a window at 0
            // and a 500-wide grid, left is 710.
            Canvas.SetLeft(RootGrid, primaryScreenBounds.Left - Left + (primaryScreenBounds.Width - RootGrid.ActualWidth) / 2);
            Canvas.SetTop(RootGrid, primaryScreenBounds.Top - Top + (primaryScreenBounds.Height - RootGrid.ActualHeight) / 2);
            UpdateMagnifierImageViewBox();

            InitializeMagnifierWindow();

            // Paired with the removal in Magnifier_Unloaded, so the singleton does not keep
            // calling into a closed window.
            PptOperator.Instance.ShowEnd += Instance_ShowEnd;
        }

        private void Magnifier_Unloaded(object sender, RoutedEventArgs e)
        {
            PptOperator.Instance.ShowEnd -= Instance_ShowEnd;
        }

        private void Instance_ShowEnd(object sender, EventArgs e)
        {
            // Close is queued on the dispatcher rather than called inside the ShowEnd handler.
            SyntacticSugar.CurrentDispatcherBeginInvoke(Close);
        }

        private void InitializeMagnifierWindow()
        {
            // The virtual screen covers all monitors; background and lens share one snapshot, so
            // the lens always shows the same frozen frame.
            var virtualScreen = System.Windows.Forms.SystemInformation.VirtualScreen;
            RootCanvasBackgroundImage.ImageSource = Snapshot.Take(virtualScreen);
            MagnifierImage.ImageSource = RootCanvasBackgroundImage.ImageSource;

            SetWindowRect();
        }

        /// <summary>
        /// Left/Top take the virtual-screen values directly while Width/Height are divided by
        /// DpiFactor; at DpiFactor 2 a 3840x2160 area becomes 1920x1080. Margins and lens size
        /// depend on the new Height, so they must follow.
        /// </summary>
        private void SetWindowRect() //主要是高度的设置
        {
            var virtualScreen = System.Windows.Forms.SystemInformation.VirtualScreen;
            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = virtualScreen.Left;
            Top = virtualScreen.Top;
            Width = virtualScreen.Width / ScreenHelper.DpiFactor;
            Height = virtualScreen.Height / ScreenHelper.DpiFactor;
            AdjustButtonBorderMargin();
            AdjustMagnifierBorder();
        }

        private void SetMagnifierShapeToRectangle()
        {
            // Zero radii give the lens square corners.
            MagnifierRectangle.RadiusX = 0;
            MagnifierRectangle.RadiusY = 0;
        }

        private void Magnifier_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }

        #endregion Initialize

        private void ChangeBackgroundImageCheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            FridayReporter.ReportEventImmediately(EventID.MagnifierChangeTransparency);
            // Checked runs the storyboard that hides the background image; unchecked runs the one
            // that shows it again; a missing resource is skipped.
            if (ChangeBackgroundImageCheckBox.IsChecked == true)
            {
                (Resources["HiddenBackgroundImageStoryboard"] as Storyboard)?.Begin();
                FridayReporter.ReportEventImmediately(EventID.MagnifierNonTransparentState);
            }
            else
            {
                (Resources["ShowBackgroundImageStoryboard"] as Storyboard)?.Begin();
                FridayReporter.ReportEventImmediately(EventID.MagnifierTransparentState);
            }
        }

        /// <summary>
        ///     容器可移动
        /// </summary>
        private void MagnifierRectangle_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handled stops the press from reaching other handlers; capture keeps moves coming
            // even when the pointer leaves the lens.
            e.Handled = true;

            DeviceInput.CaptureDevice(MagnifierRectangle);
            _mouseStartPoint = e.GetPosition(this);

            _rectangleStartPoint.X = Canvas.GetLeft(RootGrid);
            _rectangleStartPoint.Y = Canvas.GetTop(RootGrid);

            _isMagnifierRectangleMouseLeftButtonDown = true;
            // While dragging, every layout pass refreshes the viewbox; removed again in the
            // button-up handler.
            LayoutUpdated += Magnifier_LayoutUpdated;
        }

        /// <summary>
        ///     容器可移动
        /// </summary>
        private void MagnifierRectangle_OnMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            if (!_isMagnifierRectangleMouseLeftButtonDown) return;

            // The offset is taken from the start of the drag, so rounding does not build up over
            // many moves.
            var vector = e.GetPosition(this) - _mouseStartPoint;

            var left = _rectangleStartPoint.X + vector.X;
            var top = _rectangleStartPoint.Y + vector.Y;
            // Clamps the new position so at most half the lens can leave the window.
            AdjustMagnifierPosition(ref left, ref top);

            Canvas.SetLeft(RootGrid, left);
            Canvas.SetTop(RootGrid, top);

            UpdateMagnifierImageViewBox();
        }

        /// <summary>
        ///     容器可移动
        /// </summary>
        private void MagnifierRectangle_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            _isMagnifierRectangleMouseLeftButtonDown = false;
            LayoutUpdated -= Magnifier_LayoutUpdated;

            DeviceInput.ReleaseDeviceCapture(MagnifierRectangle);

            FridayReporter.ReportEventImmediately(EventID.MagnifierMove);
        }

        /// <summary>
        ///     容器可缩放
        /// </summary>
        private void MagnifierBorder_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            // Captures the thumb border that was pressed, so it keeps getting moves and the
            // matching button-up.
            var border = sender as Border;
            if (border != null) DeviceInput.CaptureDevice(border);

            _magnifierBorderWidth = MagnifierBorder.ActualWidth;
            _magnifierBorderHeight = MagnifierBorder.ActualHeight;

            _rectangleStartPoint.X = Canvas.GetLeft(RootGrid);
            _rectangleStartPoint.Y = Canvas.GetTop(RootGrid);
            _mouseStartPoint = e.GetPosition(this);

            _isMagnifierBorderMouseLeftButtonDown = true;
            LayoutUpdated += Magnifier_LayoutUpdated;
        }

        /// <summary>
        ///     容器可缩放
        /// </summary>
        private void MagnifierBorder_OnMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            if (!_isMagnifierBorderMouseLeftButtonDown) return;

            // OriginalSource tells which corner is dragged; the names in the switch must match the
            // XAML, and any other source is ignored.
            var border = e.OriginalSource as Border;
            if (border == null) return;

            var vector = e.GetPosition(this) - _mouseStartPoint;

            // Each corner changes the size by twice the offset and moves RootGrid the opposite way
            // by one offset, keeping the centre fixed. Dragging LeftTop 20 left (vector.X = -20)
            // from width 450 gives width 490 and left moved by -20. Each axis is checked against
            // Min/Max on its own with strict bounds; an axis that would break a bound keeps its
            // last value.
            switch (border.Name)
            {
                case "LeftTopThumbBorder":
                    if (_magnifierBorderWidth - vector.X * 2 > MagnifierBorder.MinWidth
                        && _magnifierBorderWidth - vector.X * 2 < MagnifierBorder.MaxWidth)
                    {
                        MagnifierBorder.Width = _magnifierBorderWidth - vector.X * 2;
                        Canvas.SetLeft(RootGrid, _rectangleStartPoint.X + vector.X);
                    }
                    if (_magnifierBorderHeight - vector.Y * 2 > MagnifierBorder.MinHeight
                        && _magnifierBorderHeight - vector.Y * 2 < MagnifierBorder.MaxHeight)
                    {
                        MagnifierBorder.Height = _magnifierBorderHeight - vector.Y * 2;
                        Canvas.SetTop(RootGrid, _rectangleStartPoint.Y + vector.Y);
                    }
                    break;

                // Dragging right by 20 gives width 490 and moves left by -20; the height works as
                // for the top-left corner.
                case "RightTopThumbBorder":
                    if (_magnifierBorderWidth + vector.X * 2 > MagnifierBorder.MinWidth
                        && _magnifierBorderWidth + vector.X * 2 < MagnifierBorder.MaxWidth)
                    {
                        MagnifierBorder.Width = _magnifierBorderWidth + vector.X * 2;
                        Canvas.SetLeft(RootGrid, _rectangleStartPoint.X - vector.X);
                    }
                    if (_magnifierBorderHeight - vector.Y * 2 > MagnifierBorder.MinHeight
                        && _magnifierBorderHeight - vector.Y * 2 < MagnifierBorder.MaxHeight)
                    {
                        MagnifierBorder.Height = _magnifierBorderHeight - vector.Y * 2;
                        Canvas.SetTop(RootGrid, _rectangleStartPoint.Y + vector.Y);
                    }
                    break;

                // Width works as for the top-left corner; dragging down by 20 grows the height by
                // 40 and moves top up by 20.
                case "LeftBottomThumbBorder":
                    if (_magnifierBorderWidth - vector.X * 2 > MagnifierBorder.MinWidth
                        && _magnifierBorderWidth - vector.X * 2 < MagnifierBorder.MaxWidth)
                    {
                        MagnifierBorder.Width = _magnifierBorderWidth - vector.X * 2;
                        Canvas.SetLeft(RootGrid, _rectangleStartPoint.X + vector.X);
                    }
                    if (_magnifierBorderHeight + vector.Y * 2 > MagnifierBorder.MinHeight
                        && _magnifierBorderHeight + vector.Y * 2 < MagnifierBorder.MaxHeight)
                    {
                        MagnifierBorder.Height = _magnifierBorderHeight + vector.Y * 2;
                        Canvas.SetTop(RootGrid, _rectangleStartPoint.Y - vector.Y);
                    }
                    break;

                // Both axes grow with positive offsets, and RootGrid moves up and left by the
                // offset.
                case "RightBottomThumbBorder":
                    if (_magnifierBorderWidth + vector.X * 2 > MagnifierBorder.MinWidth
                        && _magnifierBorderWidth + vector.X * 2 < MagnifierBorder.MaxWidth)
                    {
                        MagnifierBorder.Width = _magnifierBorderWidth + vector.X * 2;
                        Canvas.SetLeft(RootGrid, _rectangleStartPoint.X - vector.X);
                    }
                    if (_magnifierBorderHeight + vector.Y * 2 > MagnifierBorder.MinHeight
                        && _magnifierBorderHeight + vector.Y * 2 < MagnifierBorder.MaxHeight)
                    {
                        MagnifierBorder.Height = _magnifierBorderHeight + vector.Y * 2;
                        Canvas.SetTop(RootGrid, _rectangleStartPoint.Y - vector.Y);
                    }
                    break;
            }

            // Resizing does not clamp the position; only the button bar is placed again from the
            // current RootGrid position.
            AdjustButtonPosition(Canvas.GetLeft(RootGrid), Canvas.GetTop(RootGrid));
        }

        /// <summary>
        ///     容器可缩放
        /// </summary>
        private void MagnifierBorder_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            _isMagnifierBorderMouseLeftButtonDown = false;
            LayoutUpdated -= Magnifier_LayoutUpdated;

            var border = sender as Border;
            if (border != null) DeviceInput.ReleaseDeviceCapture(border);

            FridayReporter.ReportEventImmediately(EventID.MagnifierScaleFrame);
        }

        /// <summary>
        ///     内容可缩放+平移
        /// </summary>
        private void MagnifierRectangle_OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Deltas are reported in RootCanvas coordinates and limited to translation and scale,
            // so rotation never reaches Enlarge.
            e.ManipulationContainer = RootCanvas;
            e.Mode = ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.Scale;
            LayoutUpdated += Magnifier_LayoutUpdated;
        }

        /// <summary>
        ///     内容可缩放+平移
        /// </summary>
        private void MagnifierRectangle_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // Only Scale.X is used, as one uniform zoom factor.
            Enlarge(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);
        }

        /// <summary>
        ///     内容可缩放+平移
        /// </summary>
        private void MagnifierRectangle_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            LayoutUpdated -= Magnifier_LayoutUpdated;
            FridayReporter.ReportEventImmediately(EventID.MagnifierScaleContent);
        }

        /// <summary>
        ///     内容可缩放
        /// </summary>
        private void MagnifierRectangle_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each wheel notch changes zoom by 5%: factor 2 becomes 2.1 up or 1.9 down; no
            // translation.
            var scaleX = 1.05;
            if (e.Delta < 0) scaleX = 0.95;
            Enlarge(scaleX, 0, 0);
        }

        private void Enlarge(double scaleX, double translationX, double translationY)
        {
            // The product is rejected, not clamped: from 2.9, 2.9 * 1.05 = 3.045 exceeds 3 and
            // nothing changes, translation included.
            var enlargementFactor = _enlargementFactor * scaleX;
            if (enlargementFactor < _minEnlargementFactor || enlargementFactor > _maxEnlargementFactor) return;

            _enlargementFactor = enlargementFactor;
            UpdateMagnifierImageViewBox();

            // Translation is applied only when this delta has no scaling (scale within 1e-7 of 1),
            // so a pinch that also moves will not move the lens.
            if (Math.Abs(scaleX - 1) > 0.0000001) return;

            var left = Canvas.GetLeft(RootGrid) + translationX;
            var top = Canvas.GetTop(RootGrid) + translationY;
            AdjustMagnifierPosition(ref left, ref top);

            Canvas.SetLeft(RootGrid, left);
            Canvas.SetTop(RootGrid, top);
        }

        /// <summary>
        ///     放大内容, 调整位置, 动画等, 将会导致布局变更, 请挂起Magnifier_LayoutUpdated, 待操作结束后在启用
        /// </summary>
        private void Magnifier_LayoutUpdated(object sender, EventArgs e)
        {
            UpdateMagnifierImageViewBox();
        }

        private void UpdateMagnifierImageViewBox()
        {
            // The source region is the lens content size divided by the zoom, centred in the lens.
            // With a lens 400 wide at content left 100 and zoom 2, dltX = 200, left = 200 and
            // right = 400. DpiFactor then turns DIPs into snapshot pixels, which relies on the
            // window's origin being the virtual screen's origin.
            var left = Canvas.GetLeft(RootGrid) + InnerMagnifierBorder.BorderThickness.Left;
            var top = Canvas.GetTop(RootGrid) + InnerMagnifierBorder.BorderThickness.Top;
            var dltX = MagnifierRectangle.ActualWidth - MagnifierRectangle.ActualWidth / _enlargementFactor;
            var dltY = MagnifierRectangle.ActualHeight - MagnifierRectangle.ActualHeight / _enlargementFactor;
            left += dltX / 2;
            top += dltY / 2;
            var right = left + MagnifierRectangle.ActualWidth / _enlargementFactor;
            var bottom = top + MagnifierRectangle.ActualHeight / _enlargementFactor;
            left *= ScreenHelper.DpiFactor;
            top *= ScreenHelper.DpiFactor;
            right *= ScreenHelper.DpiFactor;
            bottom *= ScreenHelper.DpiFactor;
            MagnifierImage.Viewbox = new Rect(new Point(left, top), new Point(right, bottom));
        }

        /// <summary>
        /// Lets the lens hang half off any edge: with a 450-wide border, margin 10 and a 1920-wide
        /// window, left stays within [-235, 1705]. The button bar is then placed to match.
        /// </summary>
        private void AdjustMagnifierPosition(ref double left, ref double top)
        {
            var margin = MagnifierBorder.Margin.Left;
            if (left < -MagnifierBorder.ActualWidth / 2 - margin)
                left = -MagnifierBorder.ActualWidth / 2 - margin;
            if (top < -MagnifierBorder.ActualHeight / 2 - margin)
                top = -MagnifierBorder.ActualHeight / 2 - margin;
            if (left > ActualWidth - MagnifierBorder.ActualWidth / 2 - margin)
                left = ActualWidth - MagnifierBorder.ActualWidth / 2 - margin;
            if (top > ActualHeight - MagnifierBorder.ActualHeight / 2 - margin)
                top = ActualHeight - MagnifierBorder.ActualHeight / 2 - margin;

            AdjustButtonPosition(left, top);
        }

        /// <summary>
        /// By default the button bar sits at the lens's bottom right, pushed outside it by a
        /// negative right margin. Near the right window edge it flips to the left, and near the
        /// bottom it flips to the top. The show storyboard runs only when the alignment really
        /// changes, so ordinary moves do not replay it.
        /// </summary>
        private void AdjustButtonPosition(double left, double top)
        {
            double marginTop = 0, marginLeft = 0;
            double marginBottom = _buttonBorderVerticalAlignmentMargin,
                marginRight = -_buttonBorderHorizontalAlignmentMargin;
            var borderMargin = MagnifierBorder.Margin.Left;
            var verticalAlignment = VerticalAlignment.Bottom;
            var horizontalAlignment = HorizontalAlignment.Right;
            var orgVerticalAlignment = ButtonBorder.VerticalAlignment;
            var orgHorizontalAlignment = ButtonBorder.HorizontalAlignment;
            if (left < 0)
            {
                horizontalAlignment = HorizontalAlignment.Right;
                marginRight = -_buttonBorderHorizontalAlignmentMargin;
            }
            if (top < 0)
            {
                verticalAlignment = VerticalAlignment.Bottom;
                marginBottom = _buttonBorderVerticalAlignmentMargin;
            }
            if (left > ActualWidth - MagnifierBorder.ActualWidth)
            {
                horizontalAlignment = HorizontalAlignment.Left;
                marginLeft = -_buttonBorderHorizontalAlignmentMargin;
            }
            if (top > ActualHeight - MagnifierBorder.ActualHeight - borderMargin * 2)
            {
                verticalAlignment = VerticalAlignment.Top;
                marginTop = _buttonBorderVerticalAlignmentMargin;
            }
            ButtonBorder.Margin = new Thickness(marginLeft, marginTop, marginRight, marginBottom);
            ButtonBorder.HorizontalAlignment = horizontalAlignment;
            ButtonBorder.VerticalAlignment = verticalAlignment;
            if (horizontalAlignment != orgHorizontalAlignment || verticalAlignment != orgVerticalAlignment)
            {
                (Resources["ShowButtonStoryboard"] as Storyboard)?.Begin();
            }
        }

        /// <summary>
        /// Height is in DIPs after SetWindowRect: above 2100 uses 110/80, 770 to 2100 uses 55/40, 1
        /// to 770 uses 35/25. A height of 0 or less keeps the earlier static values.
        /// </summary>
        private void AdjustButtonBorderMargin()
        {
            if (Height > 2100)//4K
            {
                _buttonBorderHorizontalAlignmentMargin = 110;
                _buttonBorderVerticalAlignmentMargin = 80;
            }
            if (Height > 770 && Height <= 2100)//Friday110 1080P
            {
                _buttonBorderHorizontalAlignmentMargin = 55;
                _buttonBorderVerticalAlignmentMargin = 40;
            }
            if (Height > 0 && Height <= 770)//720P
            {
                _buttonBorderHorizontalAlignmentMargin = 35;
                _buttonBorderVerticalAlignmentMargin = 25;
            }
            ButtonBorder.Margin = new Thickness(0, 0, -_buttonBorderHorizontalAlignmentMargin,
                _buttonBorderVerticalAlignmentMargin);
        }

        /// <summary>
        /// Square lens side picked from the same height bands: 900, 450 or 300. The maximum size is
        /// bounded by the window so a corner resize cannot grow past it.
        /// </summary>
        private void AdjustMagnifierBorder()
        {
            double width = 450;
            if (Height > 2100)//4K
            {
                width = 900;
            }
            if (Height > 770 && Height <= 2100)//Friday110 1080P
            {
                width = 450;
            }
            if (Height > 0 && Height <= 770)//720P
            {
                width = 300;
            }
            MagnifierBorder.Width = width;
            MagnifierBorder.Height = width;
            MagnifierBorder.MaxWidth = Width;
            MagnifierBorder.MaxHeight = Height;
        }

        /// <summary>
        /// Places RootGrid at the given point and makes it a square of the given side, then
        /// refreshes the zoomed region. Clamping uses the lens size from before RootGrid is
        /// resized.
        /// </summary>
        public void Operate(Point point, double length)
        {
            var left = point.X;
            var top = point.Y;
            AdjustMagnifierPosition(ref left, ref top);

            RootGrid.Width = length;
            RootGrid.Height = length;
            Canvas.SetLeft(RootGrid, left);
            Canvas.SetTop(RootGrid, top);
            UpdateMagnifierImageViewBox();
        }
    }
}
