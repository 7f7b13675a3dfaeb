using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace PPTService
{
    public partial class MessageWindow : Window
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(MessageWindow), new PropertyMetadata(null));

        public MessageWindow(string message)
        {
            InitializeComponent();
            Message = message;

            // The window binds its own Message property.
            DataContext = this;
            Loaded += MessageWindow_Loaded;
            // The overlay covers the main window's bounds, and the text sits at the bottom above
            // PlaceholderGrid.
            Top = ViewHelper.MainWindow.Top;
            Left = ViewHelper.MainWindow.Left;
            Width = ViewHelper.MainWindow.Width;
            Height = ViewHelper.MainWindow.Height;
        }

        /// <summary>
        /// Sizes are chosen in Loaded, once the width is set.
        /// </summary>
        private void MessageWindow_Loaded(object sender, RoutedEventArgs e)
        {
            AdjustControls();

            var showMessage = Resources["Style.ShowMessage"] as Storyboard;
            if (showMessage != null) showMessage.Begin();
        }

        public string Message
        {
            get { return (string) GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// The window closes when the 2.5 second fade finishes.
        /// </summary>
        private void Timeline_OnCompleted(object sender, EventArgs e)
        {
            Close();
        }

        private void AdjustControls()
        {
            // Widths between 1400 and 1440 match no branch and keep the XAML defaults.
            if (Width > 3800d)
            {
                PlaceholderGrid.Height = 140;
                MessageTextBlock.FontSize = 32;
            }
            if (Width <= 3800d && Width > 1440d)
            {
                PlaceholderGrid.Height = 80;
                MessageTextBlock.FontSize = 18;
            }
            if (Width <= 1400d && Width > 0)
            {
                PlaceholderGrid.Height = 50;
                MessageTextBlock.FontSize = 12;
            }
        }
    }
}
