// Stand-in for the maker's UI library (SysFramework.Tools), which is not to be had: the alert,
// About and prerequisite helpers the viewer calls, built on Windows Forms.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    public enum Choice { ok, OK, YesNo }

    public enum IconType { warning, Error, Question }

    public class Requisite
    {
        public bool AccessToFileSystem { get; set; }
    }

    public class AboutUsParams
    {
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string ProductWebSite { get; set; }
        public string CompanyName { get; set; }
        public string Year { get; set; }
    }

    public static class SysUtil
    {
        #region Alerts
        public static DialogResult ShowAlert(string p_Title, string p_Message, Choice p_Choice, IconType p_Icon)
        {
            MessageBoxButtons l_Buttons = p_Choice == Choice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon l_Icon = p_Icon == IconType.Error ? MessageBoxIcon.Error
                                  : p_Icon == IconType.Question ? MessageBoxIcon.Question : MessageBoxIcon.Warning;
            return MessageBox.Show(p_Message, p_Title, l_Buttons, l_Icon);
        }

        public static DialogResult ShowAlert(string p_CompanyName, string p_ProductName, string p_Message, Choice p_Choice, IconType p_Icon)
        {
            return ShowAlert(p_CompanyName + " " + p_ProductName, p_Message, p_Choice, p_Icon);
        }
        #endregion

        #region Prerequisite
        /// <summary>
        /// Checks each requisite that is set. With p_Startup the result is shown only when a
        /// requisite is not met; otherwise it is always shown.
        /// </summary>
        public static void CheckPrerequisite(Requisite p_Requisite, bool p_Startup)
        {
            string l_Failure = null;
            if (p_Requisite.AccessToFileSystem)
            {
                string l_Probe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Guid.NewGuid() + ".tmp");
                try
                {
                    File.WriteAllText(l_Probe, "");
                    File.Delete(l_Probe);
                }
                catch (Exception ex)
                {
                    l_Failure = "No access to the file system in " + AppDomain.CurrentDomain.BaseDirectory + ": " + ex.Message;
                }
            }

            if (l_Failure != null)
                ShowAlert("Check Prerequisite", "Prerequisites are not met." + Environment.NewLine + l_Failure, Choice.OK, IconType.Error);
            else if (!p_Startup)
                ShowAlert("Check Prerequisite", "All prerequisites are met.", Choice.OK, IconType.warning);
        }
        #endregion

        #region About
        public static void ShowAboutUs(AboutUsParams p_Params)
        {
            using (Form l_Form = new Form())
            {
                l_Form.Text = "About " + p_Params.ProductName;
                l_Form.FormBorderStyle = FormBorderStyle.FixedDialog;
                l_Form.StartPosition = FormStartPosition.CenterParent;
                l_Form.MinimizeBox = false;
                l_Form.MaximizeBox = false;
                l_Form.ShowInTaskbar = false;
                l_Form.ClientSize = new Size(360, 150);

                Label l_Text = new Label();
                l_Text.SetBounds(12, 12, 336, 70);
                l_Text.Text = p_Params.ProductName + Environment.NewLine + p_Params.ProductVersion + Environment.NewLine
                            + p_Params.CompanyName + Environment.NewLine + "\u00a9 " + p_Params.Year;

                LinkLabel l_Link = new LinkLabel();
                l_Link.SetBounds(12, 84, 336, 20);
                l_Link.Text = p_Params.ProductWebSite;
                l_Link.LinkClicked += (sender, e) => Process.Start(p_Params.ProductWebSite);

                Button l_Ok = new Button();
                l_Ok.SetBounds(273, 115, 75, 23);
                l_Ok.Text = "OK";
                l_Ok.DialogResult = DialogResult.OK;

                l_Form.Controls.AddRange(new Control[] { l_Text, l_Link, l_Ok });
                l_Form.AcceptButton = l_Ok;
                l_Form.ShowDialog();
            }
        }
        #endregion
    }
}
