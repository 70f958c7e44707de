using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;


namespace CDRViewer.Controls
{
    /// <summary>  
    /// Interaction logic for XPSViewer.xaml  
    /// </summary>  
    public partial class XPSViewer : UserControl
    {
        public XPSViewer()
        {
            InitializeComponent();
        }
        public XPSViewer(string p_FilePath)
        {
            InitializeComponent();
            PreviewXPS(p_FilePath);
        }
        /// <summary>
        /// Any failure to open or read the document is swallowed, which leaves the viewer empty.
        /// The XpsDocument is never closed here.
        /// </summary>
        public void PreviewXPS(string p_FilePath)
        {
            try
            {
                XpsDocument _XpsDoc = new XpsDocument(p_FilePath, System.IO.FileAccess.Read);
                XPSDocumentViewer.Document = _XpsDoc.GetFixedDocumentSequence();
            }
            catch (Exception)
            {
            }
        }    
    }
}
