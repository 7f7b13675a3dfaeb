/*
 * Defines a user control that carries three bindable values for one slide: a string named
 * IsPptThumbnail, an integer index and a bitmap, each stored as a WPF dependency property with a
 * CLR wrapper.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace PPTService
{
    public class SlideItem : UserControl
    {
        /// <summary>
        /// Registered as a string with a null default.
        /// </summary>
        public static readonly DependencyProperty IsPptThumbnailProperty =
            DependencyProperty.Register("IsPptThumbnail", typeof(string), typeof(SlideItem),
                new PropertyMetadata(null));

        public string IsPptThumbnail
        {
            // Bindings and styles set the value through the property system without calling these
            // wrappers, so logic placed here would be skipped.
            get { return (string) GetValue(IsPptThumbnailProperty); }
            set { SetValue(IsPptThumbnailProperty, value); }
        }


        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(SlideItem),
                new PropertyMetadata(default(int)));

        public int Index
        {
            get { return (int) GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }


        public static readonly DependencyProperty BitmapImageProperty = DependencyProperty.Register(
            "BitmapImage", typeof(BitmapImage), typeof(SlideItem), new PropertyMetadata(null));

        public BitmapImage BitmapImage
        {
            get { return (BitmapImage) GetValue(BitmapImageProperty); }
            set { SetValue(BitmapImageProperty, value); }
        }
    }
}
