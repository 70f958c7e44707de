/*
 * Shows a fixed-size dialog saying that export needs the Pro edition. Enter presses the upgrade
 * button, which hands CommonMessageClass.BuyURL to Process.Start. Escape and the Close button both
 * close the dialog.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using CDRViewer.Classes;

namespace CDRViewer.View
{
    /// <summary>
    /// Export window. Export is a Pro feature: this free edition only offers the upgrade.
    /// </summary>
    public partial class Form1 : Form
    {
        #region Constructors
        public Form1()
        {
            // Set before anything else. Only the log call in btn_Upgrade_Click reads it, where it
            // names the source of the entry.
            ClassName = "Form1";
            InitializeComponent();
            this.Text = CommonMessageClass.CompanyName + " " + CommonMessageClass.ProductName + " - Export";
            lbl_Message.Text = "Export is available in the Pro version of " + CommonMessageClass.ProductName + ".";
        }
        #endregion

        #region Fields
        private string ClassName;
        #endregion

        #region Events
        private void btn_Upgrade_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(CommonMessageClass.BuyURL);
            }
            catch (Exception ex)
            {
                // A failure to start the link is only written to the log, so the dialog stays open
                // and the user is shown no message.
                CommonMessageClass.ObjLogger.LogError(ClassName, "btn_Upgrade_Click()", ex);
            }
        }

        private void btn_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
