/*
 * Provides attached properties that control templates can read (a content margin, a corner radius
 * and images for normal, pressed and checked states) plus a switch that blocks Alt+F4 on a window.
 * Turning the switch off subscribes two preview key handlers that record, in the private IsAltDown
 * property of each window, whether Alt is held, and swallow F4 while it is. Turning it back on
 * unsubscribes them. The handlers are static and shared by all windows, so the per-window state
 * lives in the attached property rather than a field.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace PPTService
{
    /// <summary>
    /// All members are static, so no instance is needed to use it.
    /// </summary>
    public class ControlHelper : DependencyObject
    {
        /// <summary>
        /// ContentMargin
        /// </summary>
        public static readonly DependencyProperty ContentMarginProperty =
            DependencyProperty.RegisterAttached("ContentMargin", typeof(Thickness), typeof(ControlHelper), new PropertyMetadata(new Thickness()));

        /// <summary>
        /// Defaults to a zero Thickness, and CornerRadius below to zero radius; the three image
        /// properties default to null.
        /// </summary>
        public static Thickness GetContentMargin(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(ContentMarginProperty);
        }

        public static void SetContentMargin(DependencyObject obj, Thickness value)
        {
            obj.SetValue(ContentMarginProperty, value);
        }

        /// <summary>
        /// CornerRadius
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(ControlHelper), new PropertyMetadata(new CornerRadius()));

        public static CornerRadius GetCornerRadius(DependencyObject obj)
        {
            return (CornerRadius)obj.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject obj, CornerRadius value)
        {
            obj.SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// NormalImage
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.RegisterAttached("NormalImage", typeof(ImageSource), typeof(ControlHelper), new PropertyMetadata(null));

        public static ImageSource GetNormalImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(NormalImageProperty);
        }

        public static void SetNormalImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(NormalImageProperty, value);
        }

        /// <summary>
        /// PressedImage
        /// </summary>
        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.RegisterAttached("PressedImage", typeof(ImageSource), typeof(ControlHelper), new PropertyMetadata(null));

        public static ImageSource GetPressedImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(PressedImageProperty);
        }

        public static void SetPressedImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(PressedImageProperty, value);
        }

        /// <summary>
        /// CheckedImage
        /// </summary>
        public static readonly DependencyProperty CheckedImageProperty =
            DependencyProperty.RegisterAttached("CheckedImage", typeof(ImageSource), typeof(ControlHelper), new PropertyMetadata(null));

        public static ImageSource GetCheckedImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(CheckedImageProperty);
        }

        public static void SetCheckedImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(CheckedImageProperty, value);
        }

        /// <summary>
        /// Defaults to true, so Alt+F4 works unless SetAltF4Enabled is called with false.
        /// </summary>
        public static readonly DependencyProperty AltF4EnabledProperty =
            DependencyProperty.RegisterAttached("AltF4Enabled", typeof(bool), typeof(ControlHelper), new PropertyMetadata(true));

        /// <summary>
        /// Only this accessor attaches or detaches the key handlers; setting the value another way
        /// stores it without changing key handling. Each call with false adds another subscription
        /// and each call with true removes one pair, so repeated false calls need as many true
        /// calls to undo.
        /// </summary>
        public static void SetAltF4Enabled(Window window, bool value)
        {
            window.SetValue(AltF4EnabledProperty, value);

            if (!value)
            {
                window.PreviewKeyDown += Window_PreviewKeyDown;
                window.PreviewKeyUp += Window_PreviewKeyUp; 
            }
            else
            {
                window.PreviewKeyDown -= Window_PreviewKeyDown;
                window.PreviewKeyUp -= Window_PreviewKeyUp; 
            }
        }

        public static bool GetAltF4Enabled(Window window)
        {
            return (bool)window.GetValue(AltF4EnabledProperty);
        }

        private static void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var window = sender as Window;
            if (null == window)
            {
                return;
            }

            // While Alt is held the key arrives as a system key, so SystemKey, not Key, carries
            // Alt and F4.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                SetIsAltDown(window, true);
            }
            else if (e.SystemKey == Key.F4 && GetIsAltDown(window))
            {
                // Marking the key handled stops the window from receiving Alt+F4, so it is not
                // closed through that shortcut.
                e.Handled = true; 
            }
        }

        private static void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            var window = sender as Window;
            if (null == window)
            {
                return;
            }

            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                // Releasing either Alt key clears the flag, so F4 pressed afterwards is not
                // blocked.
                SetIsAltDown(window, false);
            }
        }

        /// <summary>
        /// Private per-window flag, default false, written only by the two key handlers.
        /// </summary>
        private static readonly DependencyProperty IsAltDownProperty =
            DependencyProperty.RegisterAttached("IsAltDown", typeof(bool), typeof(ControlHelper), new PropertyMetadata(false));

        private static void SetIsAltDown(DependencyObject element, bool value)
        {
            element.SetValue(IsAltDownProperty, value);
        }

        private static bool GetIsAltDown(DependencyObject element)
        {
            return (bool)element.GetValue(IsAltDownProperty);
        }
    }
}
