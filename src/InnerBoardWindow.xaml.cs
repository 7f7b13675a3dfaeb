using System.Windows;
using PPTService.Collection;

namespace PPTService
{
    /// <summary>
    /// A blank ink board over the slide show. A click on the main window outside it hides it.
    /// </summary>
    public partial class InnerBoardWindow
    {
        public InnerBoardWindow()
        {
            InitializeComponent();
        }

        public bool IsShowing => IsVisible;

        /// <summary>
        /// Shows the board centred over the main window at three quarters of its size.
        /// </summary>
        public void ShowWindow()
        {
            var mainWindow = ViewHelper.MainWindow;
            // Owned windows stay above their owner, which is pushed topmost on every tick.
            Owner = mainWindow;
            Width = mainWindow.Width * 3 / 4;
            Height = mainWindow.Height * 3 / 4;
            Left = mainWindow.Left + (mainWindow.Width - Width) / 2;
            Top = mainWindow.Top + (mainWindow.Height - Height) / 2;
            Show();
            mainWindow.LowMaskButton.Visibility = Visibility.Visible;
        }

        public void HiddenWindow()
        {
            Hide();
            ViewHelper.MainWindow.LowMaskButton.Visibility = Visibility.Hidden;
        }

        public void HiddenAndClearInkCanvas()
        {
            BoardInkCanvas.Strokes.Clear();
            HiddenWindow();
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            HiddenWindow();
            FridayReporter.ReportEventImmediately(EventID.InnerBoardExit);
        }
    }
}
