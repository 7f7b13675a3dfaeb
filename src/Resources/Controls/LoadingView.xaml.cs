using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace PPTService.Resources.Controls
{
    /// <summary>
    /// The spinner shown while thumbnails are prepared, with a percentage and a Cancel button.
    /// </summary>
    public partial class LoadingView
    {
        public LoadingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Run by the Cancel button.
        /// </summary>
        public Action CancelAction { get; set; }

        /// <summary>
        /// Write-only. Shown as a percentage.
        /// </summary>
        public double Progress { set { ProgressTextBlock.Text = $"{value:0}%"; } }

        public void Start()
        {
            (Resources["Storyboard.Spin"] as Storyboard)?.Begin(this);
        }

        /// <summary>
        /// Lets the rendering queued so far run before the view goes away.
        /// </summary>
        public void PushFrame()
        {
            var frame = new DispatcherFrame();
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            CancelAction?.Invoke();
        }
    }
}
