// Stand-in for the maker's WPF helpers (Sytazo.Windows), which cannot be had here: a loading
// screen on its own UI thread, and a one-shot delayed action on the current dispatcher.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Sytazo.Windows
{
    /// <summary>
    /// Shows a borderless, transparent window holding a new T on its own STA thread, so the view
    /// keeps animating while the main UI thread is busy.
    /// </summary>
    public class LoadingScreen<T> where T : FrameworkElement, new()
    {
        public static LoadingScreen<T> Current { get; } = new LoadingScreen<T>();

        private Dispatcher _dispatcher;
        private Window _window;
        private T _view;

        /// <summary>
        /// Returns once the window is shown.
        /// </summary>
        public void Show(Rect rect, bool topmost)
        {
            var shown = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                _view = new T();
                _window = new Window
                {
                    WindowStyle = WindowStyle.None,
                    AllowsTransparency = true,
                    Background = Brushes.Transparent,
                    ShowInTaskbar = false,
                    ResizeMode = ResizeMode.NoResize,
                    Left = rect.X,
                    Top = rect.Y,
                    Width = rect.Width,
                    Height = rect.Height,
                    Topmost = topmost,
                    Content = _view
                };
                _dispatcher = Dispatcher.CurrentDispatcher;
                _window.Show();
                shown.Set();
                Dispatcher.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            shown.WaitOne();
        }

        public void UsingLoadingThread(Action<T> action)
        {
            _dispatcher.Invoke(() => action(_view));
        }

        /// <summary>
        /// Called on the loading thread: closes the window and ends the thread.
        /// </summary>
        public void Hide()
        {
            _window.Close();
            _dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
        }
    }

    public static class DispatcherTask
    {
        /// <summary>
        /// Runs the action once, that many milliseconds later, on the current dispatcher.
        /// </summary>
        public static void Start(int milliseconds, Action action)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
