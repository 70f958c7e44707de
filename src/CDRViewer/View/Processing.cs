using System.Windows.Forms;

namespace CDRViewer.View
{
    /// <summary>
    /// Modal window shown while a folder or a preview is being read. It has no close box: the
    /// main form closes it when the work is done.
    /// </summary>
    public partial class Processing : Form
    {
        #region Constructors
        public Processing()
        {
            InitializeComponent();
        }
        #endregion
    }
}
