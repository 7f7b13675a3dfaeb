/*
 * Shows a QR image in a window laid over the main window and sized to its area, and lets the user
 * zoom the image with a pinch or the mouse wheel within fixed limits. Loading sizes the image,
 * plays the show animation and subscribes to the slideshow's end, which closes the window;
 * unloading drops that subscription and tries to give focus back to the slideshow window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace PPTService
{
    public partial class QrWindow : Window
    {
        public QrWindow(string qrFilePath)
        {
            InitializeComponent();

            Loaded += QrWindow_Loaded;
            Unloaded += QrWindow_Unloaded;

            Top = ViewHelper.MainWindow.Top;
            Left = ViewHelper.MainWindow.Left;

            Width = ViewHelper.MainWindow.Width;
            Height = ViewHelper.MainWindow.Height;

            CloseButton.Click += (s, e) => { Close(); };

            // The path goes through new Uri, so it must be an absolute path or URI; a relative
            // string throws here.
            QrImage.Source = new BitmapImage(new Uri(qrFilePath));
        }

        private void QrWindow_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustImageSize();

            PptOperator.Instance.ShowEnd += Instance_ShowEnd;

            var storyboard = Resources["StoryBoard.ShowQrImage"] as Storyboard;
            storyboard?.Begin();
        }

        private void QrWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // A failure of the focus call is logged and swallowed, so unloading still reaches the
            // unsubscribe below.
            SyntacticSugar.TryCatchAction(() => { WindowsApi.SetForegroundWindow(PptOperator.Instance.SlideShowWindowIntPtr); });
            PptOperator.Instance.ShowEnd -= Instance_ShowEnd;
        }

        private void Instance_ShowEnd(object sender, EventArgs e)
        {
            SyntacticSugar.CurrentDispatcherBeginInvoke(Close);
        }

        private void QrBorder_OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Allows only scaling, so a pinch zooms the image without moving or rotating it.
            e.Mode = ManipulationModes.Scale;
        }

        private void QrBorder_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            Enlarge(e.DeltaManipulation.Scale.X);
        }

        private void QrBorder_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Each wheel event scales by 5%: rolling up multiplies by 1.05 and rolling down by
            // 0.95.
            double scaleX = 1.05;
            if (e.Delta < 0)
            {
                scaleX = 0.95;
            }
            Enlarge(scaleX);
        }

        private void Enlarge(double scaleX)
        {
            var width = QrBorder.Width * scaleX;
            var height = QrBorder.Height * scaleX;
            // 设置最小最大
            if (height <= 300 || height > ViewHelper.MainWindow.Height)
            {
                return;
            }
            QrBorder.Width = width;
            QrBorder.Height = height;
        }

        /// <summary>
        ///     根据当前显示区域的大小状况来设置二维码的显示大小
        /// </summary>
        private void AdjustImageSize()
        {
            // Bands by window width: a width of 1920 falls in (1440, 3800] and gives 600, while a
            // width of 0 or less matches no band and keeps the size set in XAML.
            if (Width > 3800)
            {
                QrBorder.Width = 1200;
                QrBorder.Height = 1200;
            }

            if (Width > 1440 && Width <= 3800)
            {
                QrBorder.Width = 600;
                QrBorder.Height = 600;
            }

            if (Width > 0 && Width <= 1440)
            {
                QrBorder.Width = 400;
                QrBorder.Height = 400;
            }
        }
    }
}
