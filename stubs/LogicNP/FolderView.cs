// Stand-in for the third-party shell folder tree LogicNP.FolderViewControl, which no registry
// serves: a Windows Forms tree of the file system with the members the viewer uses. Roots are the
// drives on Windows, and / and the user's home folder elsewhere; subfolders load on expansion.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LogicNP.FolderViewControl
{
    public enum ShellIconTypes { Normal }

    public delegate void AfterSelectHandler(object sender, FolderViewEventArgs e);
    public delegate void AfterCheckHandler(object sender, FolderViewEventArgs e);
    public delegate void BeforeExpandHandler(object sender, FolderViewCancelEventArgs e);

    public class FolderViewNode
    {
        public FolderViewNode(string p_Path)
        {
            Path = p_Path;
            DisplayName = new DirectoryInfo(p_Path).Name;
        }

        public string Path { get; private set; }

        public string DisplayName { get; private set; }

        /// <summary>
        /// Every node gets the same system icon here and p_Type is ignored, unlike the shell
        /// control, which gives each folder its own shell icon.
        /// </summary>
        public Icon GetShellIcon(ShellIconTypes p_Type)
        {
            return SystemIcons.WinLogo;
        }
    }

    public class FolderViewEventArgs : EventArgs
    {
        public FolderViewEventArgs(FolderViewNode p_Node) { Node = p_Node; }
        public FolderViewNode Node { get; private set; }
    }

    public class FolderViewCancelEventArgs : CancelEventArgs
    {
        public FolderViewCancelEventArgs(FolderViewNode p_Node) { Node = p_Node; }
        public FolderViewNode Node { get; private set; }
    }

    public class FolderView : Control
    {
        #region Fields
        private readonly TreeView m_Tree = new TreeView();
        #endregion

        #region Constructors
        public FolderView()
        {
            m_Tree.Dock = DockStyle.Fill;
            m_Tree.HideSelection = false;
            m_Tree.BeforeExpand += Tree_BeforeExpand;
            m_Tree.AfterSelect += Tree_AfterSelect;
            m_Tree.AfterCheck += (sender, e) => AfterCheck?.Invoke(this, new FolderViewEventArgs((FolderViewNode)e.Node.Tag));
            m_Tree.Click += (sender, e) => OnClick(e);
            m_Tree.MouseClick += (sender, e) => OnMouseClick(e);
            Controls.Add(m_Tree);

            string[] l_Roots = Environment.OSVersion.Platform == PlatformID.Win32NT
                ? Directory.GetLogicalDrives()
                : new[] { "/", Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) };
            foreach (string l_Root in l_Roots)
                m_Tree.Nodes.Add(CreateTreeNode(l_Root));
        }
        #endregion

        #region Events
        public event AfterSelectHandler AfterSelect;
        public event AfterCheckHandler AfterCheck;
        public event BeforeExpandHandler BeforeExpand;
        #endregion

        #region Properties
        /// <summary>
        /// In this stub the flag is only stored, and the tree never does drag and drop whatever its
        /// value. In the shell control, true lets folders be dragged.
        /// </summary>
        public bool AllowDragDrop { get; set; }

        public bool AllowNodeRenaming
        {
            get { return m_Tree.LabelEdit; }
            set { m_Tree.LabelEdit = value; }
        }

        public int NodeHeight
        {
            get { return m_Tree.ItemHeight; }
            set { m_Tree.ItemHeight = value; }
        }

        /// <summary>
        /// In this stub the flag is only stored, and no shell context menu ever appears on
        /// right-click, unlike the shell control.
        /// </summary>
        public bool ShowContextMenus { get; set; }

        [Browsable(false)]
        public FolderViewNode SelectedNode { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// A folder node starts with one empty child so that it can be expanded; the real
        /// subfolders replace it on the first expansion.
        /// </summary>
        private static TreeNode CreateTreeNode(string p_Path)
        {
            FolderViewNode l_Node = new FolderViewNode(p_Path);
            TreeNode l_TreeNode = new TreeNode(l_Node.DisplayName) { Tag = l_Node };
            l_TreeNode.Nodes.Add(new TreeNode());
            return l_TreeNode;
        }

        private void Tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            FolderViewCancelEventArgs l_Args = new FolderViewCancelEventArgs((FolderViewNode)e.Node.Tag);
            BeforeExpand?.Invoke(this, l_Args);
            if (l_Args.Cancel)
            {
                e.Cancel = true;
                return;
            }
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                e.Node.Nodes.Clear();
                try
                {
                    string[] l_Folders = Directory.GetDirectories(l_Args.Node.Path);
                    Array.Sort(l_Folders, StringComparer.OrdinalIgnoreCase);
                    foreach (string l_Folder in l_Folders)
                        e.Node.Nodes.Add(CreateTreeNode(l_Folder));
                }
                catch (Exception)
                {
                    // A folder that can't be read shows no children.
                }
            }
        }

        private void Tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectedNode = (FolderViewNode)e.Node.Tag;
            AfterSelect?.Invoke(this, new FolderViewEventArgs(SelectedNode));
        }
        #endregion
    }
}
