/*
 * Shows one picture loaded from the path given to the constructor. The path must form an absolute
 * URI, because new Uri(string) rejects relative ones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CDRViewer.Controls
{
    /// <summary>
    /// Interaction logic for PreviewNotAvailable.xaml
    /// </summary>
    public partial class PreviewNotAvailable : UserControl
    {
        public PreviewNotAvailable(string p_Path)
        {
            InitializeComponent();
            ImageSource l_source = new BitmapImage(new Uri(p_Path));
            image.Source = l_source;
        }
    }
}
