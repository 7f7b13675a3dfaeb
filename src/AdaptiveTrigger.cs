/*
 * Fires the trigger's actions when the hosting window is at least a minimum width or height. On
 * attach it watches the window at once, or first waits for the element's Loaded event when no
 * window is found or the window has no size yet. StartWatch subscribes to SizeChanged and runs a
 * first check, and every check goes through Adapt.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;

namespace PPTService
{
    public class AdaptiveTrigger : TriggerBase<FrameworkElement>
    {
        /// <summary>
        /// NaN, the default, means the width is not tested; the same holds for the height property
        /// below.
        /// </summary>
        public static readonly DependencyProperty MinWindowWidthProperty =
            DependencyProperty.Register("MinWindowWidth", typeof(double), typeof(AdaptiveTrigger), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MinWindowHeightProperty =
            DependencyProperty.Register("MinWindowHeight", typeof(double), typeof(AdaptiveTrigger), new PropertyMetadata(double.NaN));

        public double MinWindowWidth
        {
            get
            {
                return (double)GetValue(MinWindowWidthProperty);
            }

            set
            {
                SetValue(MinWindowWidthProperty, value);
            }
        }

        public double MinWindowHeight
        {
            get
            {
                return (double)GetValue(MinWindowHeightProperty);
            }

            set
            {
                SetValue(MinWindowHeightProperty, value);
            }
        }

        protected override void OnAttached()
        {
            if (DesignerProperties.GetIsInDesignMode(AssociatedObject))
            {
                return;
            }

            Window window = Window.GetWindow(AssociatedObject);
            if (null == window)
            {
                AssociatedObject.Loaded += OnLoaded;
            }
            else if (window.ActualWidth <= 0 && window.ActualHeight <= 0)
            {
                // Deferred only when both dimensions are zero or less; a window with one positive
                // dimension is watched at once.
                AssociatedObject.Loaded += OnLoaded;
            }
            else
            {
                StartWatch();
            }
        }

        protected override void OnDetaching()
        {
            if (DesignerProperties.GetIsInDesignMode(AssociatedObject))
            {
                return;
            }

            // Removed in case Loaded never fired after OnAttached subscribed to it.
            AssociatedObject.Loaded -= OnLoaded;
            Window window = Window.GetWindow(AssociatedObject);
            if (null != window)
            {
                window.SizeChanged -= OnWindowSizeChanged;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AssociatedObject.Loaded -= OnLoaded;
            StartWatch();
        }

        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Adapt(e.NewSize);
        }

        private void StartWatch()
        {
            Window window = Window.GetWindow(AssociatedObject);
            window.SizeChanged += OnWindowSizeChanged;
            // Before load the window size may not be final, so the first check is queued on the
            // dispatcher to run after work already pending.
            if (AssociatedObject.IsLoaded)
            {
                Adapt(new Size(window.ActualWidth, window.ActualHeight));
                return;
            }

            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Adapt(new Size(window.ActualWidth, window.ActualHeight));
                    return;
                })
            );
        }

        private void Adapt(Size size)
        {
            bool shouldInvokeAction = false;
            // Width is tested first and height only if width failed, so either threshold suffices:
            // with minimums 800 wide and 500 high, a 700x600 window fires on height. Actions
            // repeat on every qualifying size change.
            if (!double.IsNaN(MinWindowWidth))
            {
                shouldInvokeAction = size.Width >= MinWindowWidth;
            }

            if (!shouldInvokeAction && !double.IsNaN(MinWindowHeight))
            {
                shouldInvokeAction = size.Height >= MinWindowHeight;
            }

            if (shouldInvokeAction)
            {
                InvokeActions(null);
            }
        }
    }
}
