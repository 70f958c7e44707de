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
        private XpsDocument m_XpsDoc;
        private string m_FilePath;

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
        /// A failure to open or read the document is logged and leaves the viewer empty. The
        /// XpsDocument stays open while the viewer is shown: it is closed when the viewer is
        /// unloaded and opened again if it is loaded again.
        /// </summary>
        public void PreviewXPS(string p_FilePath)
        {
            try
            {
                m_FilePath = p_FilePath;
                m_XpsDoc = new XpsDocument(p_FilePath, System.IO.FileAccess.Read);
                XPSDocumentViewer.Document = m_XpsDoc.GetFixedDocumentSequence();
            }
            catch (Exception ex)
            {
                CDRViewer.Classes.CommonMessageClass.ObjLogger.LogError("XPSViewer", "PreviewXPS()", ex);
            }
        }    

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_XpsDoc == null && m_FilePath != null)
                PreviewXPS(m_FilePath);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_XpsDoc != null)
            {
                XPSDocumentViewer.Document = null;
                m_XpsDoc.Close();
                m_XpsDoc = null;
            }
        }
    }
}
