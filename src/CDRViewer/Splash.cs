using System.Windows.Forms;
using CDRViewer.Classes;

namespace CDRViewer
{
    /// <summary>
    /// Start-up window with the company, product and version.
    /// </summary>
    public partial class Splash : Form
    {
        #region Constructors
        public Splash()
        {
            InitializeComponent();
            lbl_Company.Text = CommonMessageClass.CompanyName;
            lbl_Product.Text = CommonMessageClass.ProductName;
            lbl_Version.Text = "Version " + CommonMessageClass.Version;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Program.Main shows the splash before any message loop runs, so the messages that
        /// show and paint it are pumped here, as soon as it is made visible.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
            if (value)
            {
                Application.DoEvents();
            }
        }
        #endregion
    }
}
