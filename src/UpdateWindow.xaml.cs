/*
 * Dialog that shows a new version and lets the user start AutoUpdater.Update or dismiss the
 * window.
 */
using System.Windows;
using System.Windows.Input;

namespace PPTService
{
    public partial class UpdateWindow
    {
        public UpdateWindow()
        {
            InitializeComponent();
            // 窗口拖动
            MouseLeftButtonDown += (s, e) =>
            {
                // DragMove throws unless the left button is down, so the state is checked first.
                if (e.ButtonState == MouseButtonState.Pressed) DragMove();
            };
        }

        /// <summary>
        /// This property is write-only and only fills the VersionRun text.
        /// </summary>
        public string NewVersion { set { VersionRun.Text = value; } }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void UpdateButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The update is started before the dialog closes.
            AutoUpdater.Update();
            Close();
        }
    }
}
