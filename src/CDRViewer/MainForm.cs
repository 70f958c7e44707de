/*
 * Drives the main window: selecting a folder in the tree empties the file table and starts a
 * background read through the presenter, and the rows it produces are bound to the grid, whose
 * selected row is previewed. The worker's DoWork resets the presenter's count, asks the presenter
 * for the folder's files, then waits until the presenter's thread counter reaches zero. Progress 0
 * sets the "Loading..." label and opens the modal processing dialog. Completion rebinds the table,
 * shows the item count, closes the dialog and passes row 0 to the click handler. The exact text
 * "Loading..." acts as a busy marker that blocks row selection until completion replaces it, and
 * cross-thread updates go through Invoke with the two delegate types declared at the end.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CDRViewer.View;
using System.IO;
using CDRViewer.Presenter;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using CDRViewer.Classes;
using CDRViewer.Controls;
using System.Threading;
using System.Security.Principal;

namespace CDRViewer
{
    public partial class MainForm : Form, IMessageFilter
    {
        #region Constructors

        /// <summary>
        /// Mai Form intializing
        /// </summary>
        public MainForm()
        {
            // Set first so that every catch block in LoadForm and later handlers logs under this
            // name.
            ClassName = "MainForm";
            // The workers and the table are built before InitializeComponent and LoadForm, because
            // LoadForm adds columns to m_SrcFilesDT and attaches handlers to bgWorker.
            bgWorker = new BackgroundWorker();
            bgReaderWorker = new BackgroundWorker();

            this.m_SrcFilesDT = new DataTable();
            // A first processing dialog exists from the start; AfterSelect and CloseProcessForm
            // later replace it with fresh instances.
            this.m_ObjProcessing = new Processing();

            // Creates the designer controls; LoadForm must follow because it reads
            // SysCdrDataGridView columns, elementHost1 and the labels, which are null until this
            // call.
            InitializeComponent();

            LoadForm();
            // Registers PreFilterMessage so that it sees the messages of this thread's queue
            // before they are dispatched.
            Application.AddMessageFilter(this);
        }
        #endregion



        #region Fields
        /// <summary>
        /// Class name passed to every LogError call in this form.
        /// </summary>
        private string ClassName;

        /// <summary>
        /// Reads the selected folder off the UI thread; its handlers are attached in LoadForm and
        /// it is started only from ReadSelectedFolder.
        /// </summary>
        private BackgroundWorker bgWorker;

        private BackgroundWorker bgReaderWorker;

        /// <summary>
        /// Backing table for SysCdrDataGridView, with five columns defined in LoadForm: icon, name,
        /// size, creation date, and a hidden full path at index 4 that ExcuteSelection reads. Other
        /// code reads grid row i as table row i, and that holds only while sorting stays off.
        /// </summary>
        internal DataTable m_SrcFilesDT;

        /// <summary>
        /// Modal progress dialog shown while a folder is read; CloseProcessForm closes it and swaps
        /// in a new instance, so a reference kept elsewhere goes stale.
        /// </summary>
        internal Processing m_ObjProcessing;

        /// <summary>
        /// Presenter that reads the files and raises the count, grid, process and image events
        /// handled here; it is built in LoadForm.
        /// </summary>
        private MainFormPresenter m_ObjMainFrmPresenter;

        /// <summary>
        /// True only while the last key processed was F5 with no modifiers; the next other key or a
        /// click on the folder tree clears it.
        /// </summary>
        internal bool m_IsRefresh;

        /// <summary>
        /// Set true in LoadForm; the first cell click clears it instead of previewing, and while it
        /// stays true an empty folder shows the start-up guide image.
        /// </summary>
        public bool m_SetImage;

        private CDRViewer.Controls.XPSViewer XPSUC;

        /// <summary>
        /// Placeholder control currently hosted in elementHost1; it is replaced whenever a
        /// different placeholder image is needed.
        /// </summary>
        private PreviewNotAvailable PNAUC;
        #endregion

        #region Native methods
        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        private static extern IntPtr WindowFromPoint(Point pt);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        #endregion

        #region Methods

        /// <summary>
        /// Loading all Contols of MainForm
        /// </summary>
        private void LoadForm()
        {
            string m_Function = "LoadForm()";
            try
            {
                CommonMessageClass.ObjLogger.LogError(null, null, "PrinoVex XPS Viewer ::Run time :: " + DateTime.Now);

                // The caption joins company, product and "v" plus version, so company X, product Y
                // and version 2.1 give "X Y v2.1".
                this.Text = CommonMessageClass.CompanyName + " " + CommonMessageClass.ProductName + " v" + CommonMessageClass.Version;

                //for key board short cuts
                CommonMessageClass.DictShortcutKeys = new SYSLocalLibrary.ClassResourceManager().m_dictShortcutKeys;

                //for setting image while start
                m_SetImage = true;

                SysCdrDataGridView.AllowToolTipText = true;

                // Create and define the DataTable.
                m_SrcFilesDT.Columns.Add(" ", typeof(System.Drawing.Image));
                // Column order matters: later code addresses these columns by index 0 to 4, so
                // adding or reordering a column shifts all of those indexes.
                m_SrcFilesDT.Columns.Add("File Name", System.Type.GetType("System.String"));
                m_SrcFilesDT.Columns.Add("Size (KB)", System.Type.GetType("System.Int64"));
                m_SrcFilesDT.Columns.Add("Creation Date", System.Type.GetType("System.DateTime"));
                m_SrcFilesDT.Columns.Add("File Path", System.Type.GetType("System.String"));

                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.WindowState = FormWindowState.Maximized;
                // Binding generates the grid columns from the table, and the index-based styling
                // below depends on that.
                this.SysCdrDataGridView.DataSource = this.m_SrcFilesDT;
                this.SysCdrDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                this.SysCdrDataGridView.ColumnHeadersVisible = true;
                this.SysCdrDataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                // Hides the full path column; its value stays readable through Cells[4].
                this.SysCdrDataGridView.Columns[4].Visible = false;
                // Pumps pending messages so the grid can draw its new columns before the rest of
                // the setup runs.
                Application.DoEvents();
                this.SysCdrDataGridView.Columns[0].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                 FontStyle.Bold);
                this.SysCdrDataGridView.Columns[1].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                 FontStyle.Bold);
                this.SysCdrDataGridView.Columns[2].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                 FontStyle.Bold);
                this.SysCdrDataGridView.Columns[3].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                 FontStyle.Bold);

                this.SysCdrDataGridView.ScrollBars = ScrollBars.None;
                this.SysCdrDataGridView.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.SysCdrDataGridView.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                //set page size to maximum no records to load at one time
                this.SysCdrDataGridView.PagingSize = 100;
                
                // this let the browser control to resus or shrink automatically
                elementHost1.Dock = DockStyle.Fill;
                elementHost1.Location = new Point(0, 0);
                elementHost1.Name = "elementHost1";
                elementHost1.Size = new Size(1130, 593);
                elementHost1.TabIndex = 2;
                elementHost1.Text = "elementHost1";

                // The guide image is loaded from an Images folder under the application's start-up
                // directory.
                string xps_viwer_image_path = Application.StartupPath + "\\Images\\3-step-xps-viewer.png";
                PNAUC = new PreviewNotAvailable(xps_viwer_image_path);
                // The host shows the guide placeholder until a folder is chosen.
                elementHost1.Child = PNAUC;

                Application.DoEvents();
                //setting background work for pages
                bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
                bgWorker.ProgressChanged += new ProgressChangedEventHandler(bgWorker_ProgressChanged);
                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
                // Progress reporting must stay on, because DoWork and the presenter's grid event
                // call ReportProgress, which throws when it is off.
                bgWorker.WorkerReportsProgress = true;
                bgWorker.WorkerSupportsCancellation = true;

                // The presenter receives this form and raises the events subscribed below; the
                // handlers marshal through Invoke, so they work whichever thread raises them.
                m_ObjMainFrmPresenter = new MainFormPresenter(this); //initialize the presenter class for invoking the presenter events
                m_ObjMainFrmPresenter.eveItemCount += new MainFormPresenter.ItemCount(M_ObjMainFrmPresenter_eveItemCount);
                m_ObjMainFrmPresenter.eveOnUpdateSysGridview += new MainFormPresenter.OnUpdateSysGridView(m_ObjMainFrmPresenter_eveOnUpdateSysGridview);
                m_ObjMainFrmPresenter.eveOnProcess += new MainFormPresenter.OnProcess(m_ObjMainFrmPresenter_eveOnProcess);
                m_ObjMainFrmPresenter.eveOndisplayImage += new MainFormPresenter.OnDisplayImage(m_ObjMainFrmPresenter_eveOndisplayImage);

                lbl_FolderName.ForeColor = Color.FromArgb(61, 80, 138);
                lbl_ImageName.ForeColor = Color.FromArgb(61, 80, 138);

                // The temp folder sits under the start-up directory; if it cannot be created, the
                // error is logged and loading continues.
                CommonMessageClass.TempFolderPath = Application.StartupPath + @"\CDTPL";
                try
                {
                    if (!Directory.Exists(CommonMessageClass.TempFolderPath))
                        Directory.CreateDirectory(CommonMessageClass.TempFolderPath);//Create Temp Folder
                }
                catch (Exception ex)
                {
                    CommonMessageClass.ObjLogger.LogError(ClassName, "whileCreatingTempDir :: ", ex);
                }

                // Fill mode splits the width by weight among the visible columns. With column 3 at
                // the default 100, the weights sum to 200, so column 0 first gets 35 percent.
                // SetSysDataGridView replaces these weights after each read.
                this.SysCdrDataGridView.Columns[0].FillWeight = 70;
                this.SysCdrDataGridView.Columns[1].FillWeight = 10;
                this.SysCdrDataGridView.Columns[2].FillWeight = 20;

                // Start-up passes true and the Help menu item passes false; the only requirement
                // requested is file-system access.
                CheckPreRequisiteClick(true);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, m_Function, ex);
            }
        }

        /// <summary>
        /// Ignores its argument, because SetItemCount reads the presenter's FileCount instead;
        /// Invoke always marshals, and any failure is swallowed.
        /// </summary>
        void M_ObjMainFrmPresenter_eveItemCount(int FileCount)
        {
            try
            {
                this.lbl_ItemCount.Invoke(new InvokeDelegate(SetItemCount));
            }
            catch (Exception)
            {
            }
        }

        // Runs the prerequisite check.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckPreRequisiteClick(bool p_Flag)
        {
            try
            {
                SysFramework.Tools.Requisite requisite =
                        new SysFramework.Tools.Requisite
                        {
                            AccessToFileSystem = true
                        };

                SysFramework.Tools.SysUtil.CheckPrerequisite(requisite, p_Flag);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "supportToolStripMenuItem_Click()", ex);
            }
        }
        /// <summary>
        /// Will Display the Image on PictureBox
        /// </summary>
        /// <param name="p_ImageBytes"></param>
        void m_ObjMainFrmPresenter_eveOndisplayImage(byte[] p_ImageBytes)
        {
            string m_Function = "m_ObjMainFrmPresenter_eveOndisplayImage";
            try
            {
                try
                {
                    // Only wraps the bytes; a null array makes the MemoryStream constructor throw,
                    // which takes the inner catch and calls SetSlider(false) instead of
                    // SetSlider(true).
                    using (MemoryStream strm = new MemoryStream(p_ImageBytes))
                    {
                        SetSlider(true);
                    }
                }
                catch (Exception ex)
                {
                    CommonMessageClass.ObjLogger.LogError(ClassName, m_Function + " ", ex);
                    SetSlider(false);
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, m_Function, ex);
            }
        }

        private void SetSlider(object p_Obj)
        {
        }

        void m_ObjMainFrmPresenter_eveOnProcess(object p_Flag)
        {
            bool m_Flag = false;
            try
            {
                // A non-bool argument throws here and the outer catch logs it; the object
                // parameter lets the method re-invoke itself through InvokeDeleGateObj.
                m_Flag = (bool)p_Flag;
                if (this.m_ObjProcessing.InvokeRequired)
                {
                    // Re-enters on the dialog's thread with the same flag.
                    this.m_ObjProcessing.Invoke(new InvokeDeleGateObj(m_ObjMainFrmPresenter_eveOnProcess), new object[] { m_Flag });
                }
                else
                {
                    if (m_Flag)
                    {
                        try
                        {
                            // ShowDialog runs a nested message loop and returns only when the
                            // dialog closes, so worker events keep being handled meanwhile; an
                            // error while showing, such as when the dialog is already visible, is
                            // swallowed.
                            this.m_ObjProcessing.ShowDialog();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        this.m_ObjProcessing.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "m_ObjMainFrmPresenter_eveOnProcess", ex);
            }
        }

        void m_ObjMainFrmPresenter_eveOnUpdateSysGridview(int marker)
        {
            try
            {
                // Marker 0 sets the loading text, 1 refreshes the grid, and 2 reports progress 2,
                // which bgWorker_ProgressChanged ignores because it acts only on 0; any other
                // value does nothing.
                switch (marker)
                {
                    case 0:
                        SetLabelText();
                        break;
                    case 1:
                        SetDatSource();
                        break;
                    case 2:
                        this.bgWorker.ReportProgress(2);
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "m_ObjMainFrmPresenter_eveOnUpdateSysGridview", ex);
            }
        }

        /// <summary>
        /// Setting the file count label text
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLabelText()
        {
            try
            {
                // The exact text "Loading..." is a busy marker: the cell-click and selection
                // handlers return while it is shown, and SetItemCount ends it.
                if (this.lbl_FileCount.InvokeRequired)
                {
                    this.lbl_FileCount.Invoke(new InvokeDelegate(SetLabelText));
                }
                else
                {
                    lbl_FileCount.Text ="Loading...";
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "SetLabelText", ex);
            }
        }

        /// <summary>
        /// disbaled the refresh action
        /// </summary>
        /// <param name="sender"></param>
        private void LNPfolderView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F5)
                    e.Handled = true;
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "f_ObjNPFolderView_KeyDown", ex);
            }

        }

        /// <summary>
        /// Overring the function to set the shortcut keys
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Stays null unless the shortcut dictionary maps this key.
            string DictData = null;
            try
            {
                //to disbale modification and refresh
                switch (keyData)
                {
                    // Returning true marks the key as handled, so Delete, Shift+Delete and Ctrl
                    // with C, V or X never reach the folder tree or the grid.
                    case Keys.Delete:
                    case Keys.Shift | Keys.Delete:
                    case Keys.Control | Keys.C:
                    case Keys.Control | Keys.V:
                    case Keys.Control | Keys.X:
                        return true;
                }

                // Every key press rewrites this flag, so only a press of F5 on its own leaves it
                // set. LNPfolderView_AfterSelect checks it so the folder is not read again on a
                // refresh.
                if (keyData == Keys.F5)
                {
                    m_IsRefresh = true;
                }
                else
                {
                    m_IsRefresh = false;
                }

                //shortcut keys
                if (CommonMessageClass.DictShortcutKeys.ContainsKey((int)keyData))
                {
                    CommonMessageClass.DictShortcutKeys.TryGetValue((int)keyData, out DictData);
                }

                if (!string.IsNullOrEmpty(DictData))
                {
                    // Names must match the dictionary strings exactly, including "Upgarde+"; an
                    // unknown name does nothing, and the key then goes on to base.ProcessCmdKey
                    // either way.
                    switch (DictData)
                    {
                        case "Upgrade":
                            this.toolStrip_Upgradepro.PerformClick();
                            break;
                        case "Upgarde+":
                            this.toolStrip_Upgradepro.PerformClick();
                            break;
                        case "AboutUs":
                            this.aboutUSToolStripMenuItem.PerformClick();
                            break;
                        // CloseApp and the four scroll names do nothing here and leave the key to
                        // base processing.
                        case "CloseApp":
                            break;
                        case "Support":
                            this.PrerequisiteToolStripMenuItem.PerformClick();
                            break;
                        case "Help":
                            this.helpToolStripMenuItem1.PerformClick();
                            break;

                        case "ScrollUp":
                            break;
                        case "ScrollDown":
                            break;
                        case "ScrollForward":
                            break;
                        case "ScrollBackward":
                            break;
                        case "Export":
                            this.toolStripExport.PerformClick();
                            break;
                        case "Check Prerequisite":
                            this.PrerequisiteToolStripMenuItem.PerformClick();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "ProcessCmdKey", ex);
            }
            // Reached for every key not swallowed above, including keys that already triggered a
            // click.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// LNPfolderView after selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LNPfolderView_AfterSelect(object sender, LogicNP.FolderViewControl.FolderViewEventArgs e)
        {
            try
            {
                // A fresh dialog for each selection, so the one shown for this read has not
                // already been closed.
                m_ObjProcessing = new Processing();

                this.SysCdrDataGridView.VirtualMode = false;
                this.SysCdrDataGridView.AllowSort = false;

                lbl_FileCount.Visible = true;

                // Removing before adding keeps exactly one CellValueNeeded subscription, the
                // designer's included, however many folders are selected.
                this.SysCdrDataGridView.CellValueNeeded -=
                    new DataGridViewCellValueEventHandler(SysCdrDataGridView_CellValueNeeded);

                //to avoide Double Re-Load of SysGridview
                if (!SysCdrDataGridView.VirtualMode)
                {
                    this.SysCdrDataGridView.VirtualMode = true;
                    this.SysCdrDataGridView.CellValueNeeded +=
                        new DataGridViewCellValueEventHandler(SysCdrDataGridView_CellValueNeeded);
                }

                // This return comes after the grid mode reset but before the labels and the read,
                // so an F5 selection leaves the current list and title in place.
                if (m_IsRefresh)
                {
                    return;
                }
                // The header icon and the folder title both come from the tree's currently
                // selected node.
                this.label_Icon.Image = ((LogicNP.FolderViewControl.FolderView)sender).SelectedNode.GetShellIcon(LogicNP.FolderViewControl.ShellIconTypes.Normal).ToBitmap();
                this.lbl_FolderName.Text = ((LogicNP.FolderViewControl.FolderView)sender).SelectedNode.DisplayName.ToString();

                // Returns as soon as the worker starts, or at once if a read is still running.
                this.ReadSelectedFolder(e.Node.Path);
                // The count is taken right after ReadSelectedFolder returns, so it shows the grid
                // at that moment rather than the finished read; RunWorkerCompleted checks again.
                if (SysCdrDataGridView.Rows.Count == 0)
                {
                    string p_Path = null;
                    // m_SetImage stays true until the first row click. Until then the start-up
                    // guide image is shown, and after that an empty folder shows the no-preview
                    // image instead. The previewed file is no longer shown, so its row previews
                    // again.
                    CommonMessageClass.SelectedImagePath = null;
                    if (m_SetImage == true)
                    {
                        p_Path = Application.StartupPath + "\\Images\\3-step-xps-viewer.png";
                        PNAUC = new PreviewNotAvailable(p_Path);
                        elementHost1.Child = PNAUC;
                    }
                    else
                    {
                        p_Path = Application.StartupPath + "\\Images\\NoPreviewAvailable.gif";
                        PNAUC = new PreviewNotAvailable(p_Path);
                        elementHost1.Child = PNAUC;
                    }
                }

                CommonMessageClass.ObjLogger.LogError(ClassName, "objviewe_AfterSelect() ", "");
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "objviewe_AfterSelect() ", ex);
            }
        }

        /// <summary>
        /// reading the selected folders on other thread
        /// </summary>
        /// <param name="p_Path"></param>
        private void ReadSelectedFolder(string p_Path)
        {
            try
            {
                // A selection made while a read is running is dropped: the table is not cleared
                // and no new read starts, though AfterSelect has already updated the folder title
                // and icon.
                if (!bgWorker.IsBusy)
                {
                    // The table is emptied before the worker starts so that the worker fills an
                    // empty table.
                    this.m_SrcFilesDT.Rows.Clear();
                    this.m_SrcFilesDT.Clear();
                    // Scroll bars stay off during the read; SetSysDataGridView turns vertical
                    // scrolling back on when it finishes.
                    this.SysCdrDataGridView.ScrollBars = ScrollBars.None;
                    this.SysCdrDataGridView.Refresh();
                    if (this.SysCdrDataGridView.Rows.Count > 0)
                        this.SysCdrDataGridView.Rows.Clear();
                    this.SysCdrDataGridView.Columns[3].Visible = true;
                    // Lets the emptied grid repaint before the worker starts.
                    Application.DoEvents();

                    // The path arrives in bgWorker_DoWork as e.Argument.
                    bgWorker.RunWorkerAsync(p_Path);
                }


            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "ReadSelectedFolder() ", ex);
            }
        }

        /// <summary>
        /// Background thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string m_Function = "bgWorker_DoWork()";
            try
            {
                // Runs on the worker thread; SetDatSource marshals the refresh to the UI thread
                // with Invoke, which blocks until the refresh finishes.
                SetDatSource();//Seting Sys Grid
                // Progress 0 makes bgWorker_ProgressChanged, on the UI thread, set the loading
                // text and open the processing dialog.
                bgWorker.ReportProgress(0); //here report 0 jsut for Starting Time of methodExcution
                // Resetting the count before the read makes the completion label count only this
                // folder.
                this.m_ObjMainFrmPresenter.FileCount = 0;

                string m_SelectFolder = (string)e.Argument; // the source path
                // The worker is passed by reference so the presenter can report through it.
                this.m_ObjMainFrmPresenter.GetCDRFiles(m_SelectFolder, ref bgWorker);

                // Polls every 200 ms until the presenter's ThreadCounter reaches zero, so
                // RunWorkerCompleted cannot run while it is above zero; if it never drops, the
                // worker stays busy and ReadSelectedFolder ignores later selections.
                while (m_ObjMainFrmPresenter.ThreadCounter > 0)
                {
                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                // An exception here is logged and swallowed, so RunWorkerCompleted still runs,
                // with no error set.
                CommonMessageClass.ObjLogger.LogError(ClassName, m_Function, ex);
            }
        }

        /// <summary>
        /// Setting the data gridview
        /// </summary>
        private void SetDatSource()
        {
            try
            {
                // When called off the UI thread, Invoke blocks the caller until the UI thread has
                // refreshed the grid.
                if (this.SysCdrDataGridView.InvokeRequired)
                {
                    this.SysCdrDataGridView.Invoke(new InvokeDelegate(SetDatSource));
                }
                else
                {
                    this.SysCdrDataGridView.Refresh();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// on completing the background thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string m_Function = "bgWorker_RunWorkerCompleted()";

            // The steps run in a set order: bind and style, show the count, hide the loading
            // label, close the dialog, then preview. SetItemCount must come before the preview
            // call, because it replaces "Loading..." with " Loading...", which lets the click
            // guard pass.
            try
            {
                //set the filldata as selected directory
                SetSysDataGridView();

                //set the item count label
                SetItemCount();

                lbl_FileCount.Visible = false;

                // Closing the dialog ends the nested loop of the ShowDialog call started from
                // ProgressChanged.
                CloseProcessForm();

                // For an empty folder the file-name label is cleared. Otherwise row 0 goes through
                // the click handler, which on the first load after start-up only clears
                // m_SetImage.
                if (SysCdrDataGridView.Rows.Count <= 0)
                {
                    SetImagePanel();
                    lbl_ImageName.Text = "";
                    SetSlider(false);
                }
                else
                {
                    sysDataGridView1_CellClick(SysCdrDataGridView, new DataGridViewCellEventArgs(0, 0));
                }
            }

            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, m_Function, ex);

            }
            finally
            {
                // Runs even when the steps above throw, so the processing dialog is not left open;
                // if the first call succeeded, this one closes the fresh instance it created.
                try { CloseProcessForm(); }
                catch (Exception) { }

            }
        }

        private void SetImagePanel()
        {
        }

        /// <summary>
        /// Closing the process window
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseProcessForm()
        {
            try
            {
                if (this.m_ObjProcessing.InvokeRequired)
                {
                    this.m_ObjProcessing.Invoke(new InvokeDelegate(CloseProcessForm));
                }
                else
                {
                    // Close ends a modal ShowDialog, and the new instance lets the next ShowDialog
                    // open a dialog that has not been closed.
                    this.m_ObjProcessing.Close();
                    this.m_ObjProcessing = new Processing();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "CloseProcessForm", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetItemCount()
        {
            try
            {
                // Must run on the UI thread; the count comes from the presenter, so a FileCount of
                // 42 shows "42 Items".
                if (this.lbl_FileCount.InvokeRequired)
                {
                    this.lbl_FileCount.Invoke(new InvokeDelegate(SetItemCount));
                }
                else
                {
                    // The leading space matters: the guards compare with "Loading..." exactly, so
                    // this text no longer blocks clicks or selection changes.
                    lbl_FileCount.Text =" Loading...";
                    this.lbl_ItemCount.Text = this.m_ObjMainFrmPresenter.FileCount + " Items";
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "SetItemCount() ::", ex);
            }
        }

        /// <summary>
        /// setting the data in SysGridview
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSysDataGridView()
        {
            try
            {
                if (this.SysCdrDataGridView.InvokeRequired)
                {
                    this.SysCdrDataGridView.Invoke(new InvokeDelegate(SetSysDataGridView));
                }
                else
                {
                    try
                    {
                        // Rebinding after the read shows the rows the worker added to the table.
                        this.SysCdrDataGridView.DataSource = this.m_SrcFilesDT;
                        this.SysCdrDataGridView.Columns[3].Visible = true;
                    }
                    catch (Exception ex)
                    {
                        CommonMessageClass.ObjLogger.LogError(ClassName, "SetSysDataGridColumsWidth() ::DataSource::", ex);
                    }

                    if (this.SysCdrDataGridView.Columns.Count > 0)
                    {
                        // Weights are relative shares of the fill width, and 5+40+35+20=100, so in
                        // an 884-pixel grid column 1 gets about 354 pixels and column 0 about 44,
                        // before borders.
                        this.SysCdrDataGridView.Columns[0].FillWeight = 5;// 1
                        this.SysCdrDataGridView.Columns[1].FillWeight = 40;// 2
                        this.SysCdrDataGridView.Columns[2].FillWeight = 35;// 3
                        this.SysCdrDataGridView.Columns[3].FillWeight = 20;// 4

                        this.SysCdrDataGridView.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.SysCdrDataGridView.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        this.SysCdrDataGridView.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                        
                        this.SysCdrDataGridView.Columns[0].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                  FontStyle.Bold);
                        this.SysCdrDataGridView.Columns[1].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                     FontStyle.Bold);
                        this.SysCdrDataGridView.Columns[2].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                     FontStyle.Bold);
                        this.SysCdrDataGridView.Columns[3].HeaderCell.Style.Font = new Font("Tahoma", 8.75f,
                                                                                  FontStyle.Bold);

                        // Vertical scrolling returns only when columns exist; ReadSelectedFolder
                        // turned the scroll bars off for the read.
                        SysCdrDataGridView.ScrollBars = ScrollBars.Vertical;
                    }

                    //To Refresh UI
                    this.SysCdrDataGridView.Invalidate();
                    this.SysCdrDataGridView.Update();
                    this.SysCdrDataGridView.Refresh();
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "SetSysDataGridColumsWirdth() ", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunProcessWindow()
        {
            try
            {
                // Shows the processing dialog modally, marshalling through Invoke when called from
                // another thread.
                if (this.m_ObjProcessing.InvokeRequired)
                {
                    this.m_ObjProcessing.Invoke(new InvokeDelegate(RunProcessWindow));
                }
                else
                {
                    this.m_ObjProcessing.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "RunProcessWindow", ex);
            }
        }

        /// <summary>
        /// backgound process chnages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string m_Function = "bgWorker_ProgressChanged";
            try
            {
                // Only progress 0, reported at the start of DoWork, does anything here; the 2 sent
                // by the presenter's grid event is ignored.
                if (e.ProgressPercentage == 0)
                {
                    SetLabelText();//starting time to set text and 
                    // Opens the dialog with ShowDialog, so this handler returns only after
                    // CloseProcessForm closes it from RunWorkerCompleted.
                    m_ObjMainFrmPresenter_eveOnProcess(true);
                }
            }

            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, m_Function, ex);
            }
        }


        void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// showing about us
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutUSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The About box gets a fixed version string, separate from the
                // CommonMessageClass.Version used in the caption.
                SysFramework.Tools.SysUtil
                                    .ShowAboutUs
                                    (new SysFramework.Tools.AboutUsParams()
                                    {
                                        ProductName = CommonMessageClass.CompanyName + " " + CommonMessageClass.ProductName,
                                        ProductVersion = "v3.0.0.0",
                                        ProductWebSite = CommonMessageClass.ProductURL,
                                        CompanyName = CommonMessageClass.CompanyName,
                                        Year = CommonMessageClass.YEAR,
                                    });
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "aboutUSToolStripMenuItem_Click", ex);
            }
        }


        /// <summary>
        /// Cell Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks have row index -1 and are ignored, as are clicks while the loading
                // text is shown.
                if (e.RowIndex < 0)
                    return;
                if (this.lbl_FileCount.Text == "Loading...")
                    return;

                // The first click after start-up, including the automatic row 0 click from
                // RunWorkerCompleted, only clears m_SetImage and previews nothing.
                if (this.m_SetImage)
                {
                    this.m_SetImage = false;
                }
                else
                {
                    ExcuteSelection(e.RowIndex);
                }

            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "sysDataGridView1_CellClick() ", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExcuteSelection(int p_RowIndex)
        {
            try
            {
                // A row whose hidden path equals the file already previewed is skipped, so
                // repeated clicks and selection events on that row do not reload it.
                if (CommonMessageClass.SelectedImagePath != null)
                    if (CommonMessageClass.SelectedImagePath.Equals(this.SysCdrDataGridView.Rows[p_RowIndex].Cells[4].Value.ToString()))
                    {
                        return;
                    } 
                
                // The slider marker is reset before the new file is handed to the presenter.
                CommonMessageClass.SliderMarker = 0;
                // The presenter gets the full path from hidden column 4; a null cell value throws,
                // and the catch logs it.
                this.m_ObjMainFrmPresenter.PreviewClickedFile(this.SysCdrDataGridView.Rows[p_RowIndex].Cells[4].Value.ToString());
                this.SysCdrDataGridView.Rows[p_RowIndex].Selected = true;

                DataGridViewCellStyle styleDefault = new DataGridViewCellStyle();
                styleDefault.SelectionBackColor = SystemColors.Highlight;
                // A new style per row keeps the highlight colour on the selected row.
                this.SysCdrDataGridView.Rows[p_RowIndex].DefaultCellStyle = styleDefault;

                // Keeps only the name part of column 1: a plain name passes through unchanged, and
                // C:\d\f.x shows as f.x.
                SetImageName(Path.GetFileName(this.SysCdrDataGridView.Rows[p_RowIndex].Cells[1].Value.ToString()));
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "ExcuteSelection", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetImageName(object p_Name)
        {
            try
            {
                // Marshals with the name as the single argument of InvokeDeleGateObj.
                if (lbl_ImageName.InvokeRequired)
                {
                    lbl_ImageName.Invoke(new InvokeDeleGateObj(SetImageName), new object[] { p_Name });
                }
                else
                {
                    lbl_ImageName.Text = "File Name : " + p_Name;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Resizing the Image to fit at pictureBox
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResizeImage(int width, int height)
        {
            try
            {
                Rectangle destRect = new Rectangle(0, 0, width, height);
                //To maintain the resolution of the image start
                Bitmap destImage = new Bitmap(width, height);
                destImage.SetResolution(CommonMessageClass.SourceImage.HorizontalResolution,
                                        CommonMessageClass.SourceImage.VerticalResolution);
                //To maintain the resolution of the image end

                using (Graphics graphics = Graphics.FromImage(CommonMessageClass.SourceImage))
                {
                    graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                    using (ImageAttributes wrapMode = new ImageAttributes())
                    {
                        wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "ResizeImage", ex);
            }
        }

        /// <summary>
        /// Resizing the Image to fit at picturebox on both zoom in and out
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PictureBoxZoom()
        {
            try
            {
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "PictureBoxZoom", ex);
            }
        }

        /// <summary>
        /// Slider change event will fire to rotate the image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                PictureBoxZoom();
                Application.DoEvents();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// exit button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStrip_Exit_Click(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosing, where MainForm_FormClosing asks for confirmation and
                // may cancel.
                this.Close();
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "toolStrip_Exit_Click", ex);
            }
        }

        private void upgreadeToProToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(CommonMessageClass.ProductURL);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "upgreadeToProToolStripMenuItem1_Click()", ex);
            }
        }
        /// <summary>
        /// Help click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the help address through the shell; if it cannot be started, the error is
                // logged.
                Process.Start(CommonMessageClass.HelpURL);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "helpToolStripMenuItem1_Click()", ex);
            }
        }

        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes false, unlike the true used at start-up.
            CheckPreRequisiteClick(false);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Any answer other than Yes cancels the close; if the alert throws, Cancel stays
                // false and the form closes.
                if (SysFramework.Tools.SysUtil.ShowAlert(CommonMessageClass.CompanyName + " " + CommonMessageClass.ProductName,
                                                         "Are you sure you want to close this application?",
                                                         SysFramework.Tools.Choice.YesNo,
                                                         SysFramework.Tools.IconType.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }

            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "MainForm_FormClosing()", ex);
            }
        }

        /// <summary>
        /// Shared by the toolbar button and both upgrade menu items, and reached by the Upgrade and
        /// Upgarde+ shortcuts.
        /// </summary>
        private void toolStrip_Upgradepro_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(CommonMessageClass.BuyURL);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "toolStrip_Upgradepro_Click()", ex);
            }
        }

        private void toolStrip_Exit_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Toolbar exit; it goes through the same confirmation in MainForm_FormClosing as
                // the menu exit.
                this.Close();
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "toolStrip_Exit_Click_1()", ex);
            }
        }

        private void imagePanel_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// For mouse scroll event on runtime
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public bool PreFilterMessage(ref Message m)
        {
            // For message number 522, pending messages are pumped first; returning false never
            // consumes a message, so each one still reaches its control.
            if (m.Msg == 522)
            {
                Application.DoEvents();
            }
            return false;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No try block here, but the confirmation in MainForm_FormClosing still applies.
            this.Close();
        }

        private void sysDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                // With the grid focused, F5 is left unhandled so that later processing still sees
                // it.
                if ((this.SysCdrDataGridView.Focused) && (e.KeyCode == Keys.F5))
                {
                    e.Handled = false;
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "sysDataGridView_KeyDown()", ex);
            }
        }

        private void LNPfolderView_Click(object sender, EventArgs e)
        {
            // A mouse click on the tree clears the F5 flag, so a folder chosen by clicking is read
            // even right after F5.
            m_IsRefresh = false;
        }

        private void sysDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Uses the grid row index as the table row index, which matches only while the
                // grid stays unsorted; column 0's tooltip shows the creation date from column 3,
                // and an out-of-range index is logged.
                this.SysCdrDataGridView[0, e.RowIndex].ToolTipText = m_SrcFilesDT.Rows[e.RowIndex][3].ToString();
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "sysDataGridView_CellFormatting()", ex);
            }
        }

        private void sysDataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            try
            {
                // Header requests with index -1 are skipped; the icon cell's tooltip becomes the
                // creation date text, and a null value is logged by the catch.
                if (e.RowIndex >= 0)
                    this.SysCdrDataGridView[0, e.RowIndex].ToolTipText = (this.SysCdrDataGridView.Rows[e.RowIndex].Cells[3].Value.ToString());
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "sysDataGridView_CellToolTipTextNeeded()", ex);
            }
        }

        private void SysCdrDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The same busy guard as the cell click, so selection events raised during a load
                // do not preview.
                if (this.lbl_FileCount.Text == "Loading...")
                    return;

                //for selection change on virtual mode select the current row
                if (this.SysCdrDataGridView.CurrentRow != null)
                {
                    // Uses CurrentRow rather than the selected rows; ExcuteSelection skips the row
                    // when its file is already previewed.
                    int row_indx = this.SysCdrDataGridView.CurrentRow.Index;
                    ExcuteSelection(row_indx);
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "SysCdrDataGridView_SelectionChanged()", ex);
            }
        }

        private void label1_MouseHover(object sender, EventArgs e)
        {
            try
            {
                this.toolTip.Active = true;
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "label1_MouseHover()", ex);
            }
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                this.toolTip.Active = false;
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "label1_MouseLeave()", ex);
            }
        }

        private void label2_MouseHover(object sender, EventArgs e)
        {
            try
            {
                this.toolTip.Active = true;
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "label2_MouseHover()", ex);
            }
        }

        private void label2_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                this.toolTip.Active = false;
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "label2_MouseLeave()", ex);
            }
        }

        private void SysCdrDataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Repaints the whole grid on every scroll.
                this.SysCdrDataGridView.Invalidate();
            }
            catch (Exception)
            {

            }
        }

        private void toolStrip_Export_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(CommonMessageClass.BuyURL);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "toolStrip_Upgradepro_Click()", ex);
            }
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(CommonMessageClass.BuyURL);
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError(ClassName, "toolStrip_Upgradepro_Click()", ex);
            }
        }

        private void SysCdrDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
        }

        private void LNPfolderView_BeforeExpand(object sender, LogicNP.FolderViewControl.FolderViewCancelEventArgs e)
        {
        }

        private void LNPfolderView_AfterCheck(object sender, LogicNP.FolderViewControl.FolderViewEventArgs e)
        {
        }

        private void toolStripLabel1_Click(object sender, EventArgs e)
        {
            Form1 obj_form1 = new Form1();
            obj_form1.ShowDialog();
            obj_form1.Dispose();
        }

        private void pnl_Folderview_Resize(object sender, EventArgs e)
        {
            // Each resize of the folder pane sets panel1 to the whole form's width and height.
            panel1.Size = new Size(this.Width, this.Height);
        }

        private void LNPfolderView_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Opens Form1 modally and disposes it once it closes, because a form shown with
            // ShowDialog is not disposed by closing.
            Form1 obj_form1 = new Form1();
            obj_form1.ShowDialog();
            obj_form1.Dispose();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // The Export menu item and the Export toolbar button open Form1 the same way.
            Form1 obj_form1 = new Form1();
            obj_form1.ShowDialog();
            obj_form1.Dispose();
        }
        #endregion

        #region delegates
        /// <summary>
        /// Delegate for marshalled calls with one argument, used by SetImageName and
        /// m_ObjMainFrmPresenter_eveOnProcess.
        /// </summary>
        public delegate void InvokeDeleGateObj(System.Object obj);
        /// <summary>
        /// Delegate for marshalled calls with no arguments, used by the label, grid-refresh and
        /// dialog methods.
        /// </summary>
        public delegate void InvokeDelegate();
        #endregion
    }
}
