using System.Windows.Forms;

namespace CDRViewer.Classes
{
    /// <summary>
    /// Panel type of MainForm's imagePanel field.
    /// </summary>
    public class ImagePanel : Panel
    {
    }
}
