// Stand-in for the maker's per-product resource library (SYSLocalLibrary). It holds only the
// keyboard shortcut map: the keys the main window's menu and tool tips announce, mapped to the
// action names MainForm.ProcessCmdKey switches on.
using System.Collections.Generic;
using System.Windows.Forms;

namespace SYSLocalLibrary
{
    public class ClassResourceManager
    {
        public Dictionary<int, string> m_dictShortcutKeys = new Dictionary<int, string>
        {
            { (int)(Keys.Alt | Keys.E), "Export" },
            { (int)(Keys.Alt | Keys.U), "Upgrade" },
            { (int)(Keys.Alt | Keys.A), "AboutUs" },
            { (int)Keys.F1, "Help" },
            { (int)(Keys.Alt | Keys.P), "Check Prerequisite" },
            { (int)(Keys.Alt | Keys.F4), "CloseApp" },
        };
    }
}
