/*
 * Drives the main form's file list and preview pane. GetCDRFiles scans one folder for .xps and
 * .oxps files and, through GetCDRFileInfo, adds a row per file to the form's m_SrcFilesDT table,
 * raising eveItemCount with the running total and eveOnUpdateSysGridview markers 0 and 1.
 * PreviewClickedFile checks the clicked file, starts the background worker and puts either an
 * XPSViewer or a placeholder picture into the form's element host. The worker writes a temporary
 * .png under TempFolderPath, and its completion handler passes that file's bytes to
 * eveOndisplayImage and then deletes the file.
 */
using System;
using System.IO;
using System.Threading;
using Logger;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Xps.Packaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using PrinoVex.Zip;

namespace CDRViewer.Presenter
{
    internal class MainFormPresenter
    {
        /// <summary>
        /// Number of file-info calls in progress. GetCDRFiles raises it with Interlocked.Increment,
        /// GetCDRFileInfo lowers it in its finally, and it is compared with THREAD_POOL_LIMIT to
        /// decide when to wait.
        /// </summary>
        public int ThreadCounter = 0;
        /// <summary>
        /// Count of rows added to m_SrcFilesDT. It changes only inside the m_LockObject lock, and
        /// GetCDRFiles does not reset it, so a second scan keeps counting from the previous total.
        /// </summary>
        public int FileCount;
        private int m_Percent;

        #region  << Delegate >>

        public delegate void InvokeGridView(Object ThreadData);

        public delegate void ItemCount(int FileCount);

        public delegate void InvokePercentage(long percent);

        public delegate void OnDisplayImage(byte[] p_ImageBytes); 

        public delegate void OnProcess(object flag);

        #endregion

        #region  << Private Members >>

        /// <summary>
        /// Runs one preview at a time, because RunWorkerAsync throws InvalidOperationException
        /// while the worker is still busy.
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_PreviewBGWorker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Guards adding a row to the form's table together with the FileCount update and its
        /// eveItemCount call.
        /// </summary>
        private Object m_LockObject = new Object();
        /// <summary>
        /// Held while ThreadCounter is decremented and eveManualResetEvent is signalled, so the two
        /// steps happen together for any thread taking the same lock.
        /// </summary>
        private object m_Lock = new Object();
        private MainForm m_ObjMainForm;
        /// <summary>
        /// Starts unsignalled. GetCDRFiles resets it to wait for a free slot, and GetCDRFileInfo
        /// sets it each time a slot is released.
        /// </summary>
        private ManualResetEvent eveManualResetEvent = new ManualResetEvent(false);

        #endregion

        #region  << Event Member >>

        public delegate void OnUpdateSysGridView(int p_Marker);
        /// <summary>
        /// Raised with 0 when a folder scan starts, and with 1 at most once per scan, when
        /// FileCount is a multiple of 30.
        /// </summary>
        public event OnUpdateSysGridView eveOnUpdateSysGridview;

        /// <summary>
        /// Raised with true when the worker reports progress and with false when the worker
        /// completes.
        /// </summary>
        public event OnProcess eveOnProcess;
       
        public event OnDisplayImage eveOndisplayImage;
        
        public event ItemCount eveItemCount;

        #endregion
        
        #region  << public members >>
        public int THREAD_POOL_LIMIT { get; set; }
        /// <summary>
        /// Limits marker 1 to at most one raise per GetCDRFiles call. It is cleared at the start of
        /// each scan.
        /// </summary>
        public bool m_Flag { get; set; }
        public int m_TempFileCount;
        public int PrgressPercent
        {
            get { return m_Percent; }
            set { m_Percent = value; }
        }
        #endregion

        #region << Constructor >>

        public MainFormPresenter(MainForm p_objMainForm)
        {
            m_ObjMainForm = p_objMainForm;
            m_PreviewBGWorker.DoWork += m_BgWorker_DoWork;
            m_PreviewBGWorker.ProgressChanged += m_BgWorker_ProgressChanged;
            m_PreviewBGWorker.RunWorkerCompleted += m_BgWorker_RunWorkerCompleted;
            // ReportProgress throws InvalidOperationException unless this is true, and DoWork
            // calls ReportProgress as its first step.
            m_PreviewBGWorker.WorkerReportsProgress = true;
            m_PreviewBGWorker.WorkerSupportsCancellation = true;

            // Allows at most five file-info calls in ThreadCounter before GetCDRFiles waits.
            this.THREAD_POOL_LIMIT = 5;
        }

        #endregion

        #region << BGWorker to load file >>

        private void m_BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string l_result = null;
            try
            {
                // If DoWork failed before setting e.Result, this is null, so ReadAllBytes throws,
                // the error is logged and the display step is skipped.
                l_result = (string)e.Result;
                if (eveOnProcess != null)
                {
                    eveOnProcess(false);
                }
                // Lets the form handle pending messages so that eveOnProcess subscribers can
                // repaint before the image bytes are read.
                Application.DoEvents();
                
                // Clears the stored original size before the new bytes are handed over, so no size
                // from the previous image remains.
                Classes.CommonMessageClass.OriginalImg_Width = 0;
                Classes.CommonMessageClass.OriginalImg_Height = 0;

                if (eveOndisplayImage != null)
                {
                    eveOndisplayImage(File.ReadAllBytes(l_result));
                }
                // Reached only after the image has been handed on; an exception before this line
                // leaves the flag unchanged.
                Classes.CommonMessageClass.IsReadingData = false;
                Application.DoEvents();

            }
            catch (Exception ex)
            {
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "m_BgWorker_RunWorkerCompleted() ", ex);
            }
            finally
            {
                try
                {
                    // Removes DoWork's temporary file whether or not the display succeeded.
                    // File.Exists returns false for a null path, so nothing is deleted when DoWork
                    // set no result.
                    if (File.Exists(l_result))
                        File.Delete(l_result);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Follows the same steps as m_BgWorker_RunWorkerCompleted, but expects e.Result to be the
        /// image bytes themselves, so there is no temporary file to read or delete.
        /// </summary>
        private void m_BgWorker_RunWorkerCompletedWithBytes(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (eveOnProcess != null)
                {
                    eveOnProcess(false);
                }
                Application.DoEvents();
                Classes.CommonMessageClass.OriginalImg_Width = 0;
                Classes.CommonMessageClass.OriginalImg_Height = 0;
                if (eveOndisplayImage != null)
                {
                    eveOndisplayImage((byte[])e.Result);
                }
                Classes.CommonMessageClass.IsReadingData = false;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "m_BgWorker_RunWorkerCompleted() ", ex);
            }
        }
        private void m_BgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (eveOnProcess != null)
                {
                    eveOnProcess(true);
                }
            }
            catch (Exception ex)
            {
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "m_BgWorker_ProgressChanged() ", ex);
            }
        }
        
        private void SetProgressBarValue(int p_Percent)
        {
        }
        
        private void m_BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string l_ImagePath = null;
            MemoryStream l_objStream = null;
            byte[] l_finalBytes=null;
            try
            {
                // Progress 0 raises ProgressChanged, which calls eveOnProcess(true) on the thread
                // that started the worker, before any file work begins.
                m_PreviewBGWorker.ReportProgress(0);   
                // The argument is the path that PreviewClickedFile passed to RunWorkerAsync.
                Classes.CommonMessageClass.SelectedImagePath = (string)e.Argument;
                l_objStream = new MemoryStream();
                // The stream was just created and is empty, so the file written below has zero
                // bytes.
                l_finalBytes = l_objStream.ToArray();

                // Gives each run a new GUID name, so successive previews never share a file.
                l_ImagePath = Classes.CommonMessageClass.TempFolderPath + "\\" + Guid.NewGuid() + ".png";
                File.WriteAllBytes(l_ImagePath, l_finalBytes);
                
                // The completion handler reads this path and then deletes it.
                e.Result = l_ImagePath;       
            }
            catch (Exception ex)
            {
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "m_BgWorker_DoWork() ",ex);
            }
            finally
            {
                try
                {
                    // Gives each cleanup step its own catch, so a failure in one step does not
                    // stop the rest and none of them reaches the caller.
                    GC.Collect();
                    try
                    {
                        l_objStream.Close();
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        l_objStream = null;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        l_finalBytes = null;
                    }
                    catch (Exception)
                    {
                    }

                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Builds a Bitmap from a raw buffer. 16-bit values read with BitConverter at offsets 18
        /// and 22 give the width and height, and the value at offset 10 gives where the pixel bytes
        /// start. Each pixel takes four bytes, read as blue, green, red and alpha.
        /// </summary>
        private Bitmap GetBitmap(byte[] buf)
        {
            Int16 w = BitConverter.ToInt16(buf, 18);
            Int16 h = BitConverter.ToInt16(buf, 22);
            Bitmap toReturn = new Bitmap(w, h);

            int whereInDecoding = BitConverter.ToInt16(buf, 10);
            // Rows are filled from the bottom up. For example, with h = 2 the first pass (i = 0)
            // fills row 1 and the second fills row 0.
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    toReturn.SetPixel(j, h - i - 1, Color.FromArgb(buf[whereInDecoding + 3], buf[whereInDecoding + 2], buf[whereInDecoding + 1], buf[whereInDecoding]));
                    // Uses four bytes per pixel with no gap between rows, so a row of width 3
                    // takes 12 bytes.
                    whereInDecoding += 4;
                }
            }
            return toReturn;
        }
        
        /// <summary>
        /// Returns a copy of imageBytes, and imageFormat only affects a file name. The file
        /// "empty." plus the format text is created or truncated in the working directory, and
        /// nothing is written to it. The read loop therefore gets 0 bytes at once, and ToArray
        /// gives back the original bytes.
        /// </summary>
        public byte[] ConvertImageBytes(byte[] imageBytes, ImageFormat imageFormat)
        {
            byte[] l_ResultBytes = new byte[0];
            var l_ObjEmptyImg = new FileStream(("empty." + imageFormat), FileMode.Create);
            using (var l_objOutputFile = new MemoryStream(imageBytes))
            {
                l_ObjEmptyImg.Write(l_ResultBytes, 0, l_ResultBytes.Length);
                var buffer = new byte[16384];
                int bytesRead;
                while ((bytesRead = l_ObjEmptyImg.Read(buffer, 0, buffer.Length)) > 0)
                {
                    l_objOutputFile.Write(buffer, 0, bytesRead);
                }
                l_ResultBytes = l_objOutputFile.ToArray();
                l_ObjEmptyImg.Close();
                l_objOutputFile.Close();
            }
            return l_ResultBytes;
        }
        #endregion

        #region  << XPS File Reading Functionalities >>
        private void zipPercentDone(long percentDone)
        {

        }

        private void onZipFileReading(ZipFileEntry fileEntry)
        {

        }

        private void onZipFileCorruption()
        {
        }

        private void onZipCompetion()
        {
            
        }

        #endregion

        #region  << Extract CDR Files >>
        internal void GetCDRFiles(string p_FolderPath, ref BackgroundWorker p_Obj)
        {
            try
            {
                // Signals the event first, so a reset left over from an earlier scan cannot block
                // this one.
                eveManualResetEvent.Set();
                if (Directory.Exists(p_FolderPath))
                {
                    m_Flag = false;
                    // Raises marker 0 before any file is listed.
                    eveOnUpdateSysGridview(0);                    
                    // Lists only files directly in the folder; subfolders are not searched.
                    string[] l_arrFiles = Directory.GetFiles(p_FolderPath);
                    foreach (String l_ObjFile in l_arrFiles)
                    {
                        try
                        {
                            // ToLower makes the extension test ignore case, so "A.XPS" matches.
                            // Other files are skipped without touching the counter.
                            if (l_ObjFile.ToLower().EndsWith(".xps") || l_ObjFile.ToLower().EndsWith(".oxps"))
                            {
                                // Increment reserves a slot. The loop waits only while
                                // ThreadCounter stays at or above THREAD_POOL_LIMIT, and it checks
                                // again after every signal. GetCDRFileInfo below runs on this
                                // thread and frees its slot in its finally. Example: with the
                                // counter at 0 and the limit at 5, the increment gives 1 and there
                                // is no wait.
                                if (Interlocked.Increment(ref this.ThreadCounter) >= THREAD_POOL_LIMIT)
                                {
                                    eveManualResetEvent.Reset();
                                    while (this.ThreadCounter >= THREAD_POOL_LIMIT)
                                    {
                                        eveManualResetEvent.WaitOne();
                                    }
                                }
                                GetCDRFileInfo(l_ObjFile);
                                // A FileCount of 0 also passes the test, so marker 1 is raised at
                                // once if no row has been added yet. Otherwise it would fire at
                                // 30, 60 and so on, but m_Flag keeps it to the first of these.
                                if (FileCount % 30 == 0 && !m_Flag)
                                {
                                    m_Flag = true;
                                    eveOnUpdateSysGridview(1);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs a failure on one file and continues with the next.
                            Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "GetCDRFiles() ::foreach:: ", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "GetCDRFiles() ", ex);
            }
        }
        
        /// <summary>
        /// Adds one row for the file at the given path and releases, in its finally, the slot that
        /// GetCDRFiles reserved.
        /// </summary>
        private void GetCDRFileInfo(object p_ThreadData)
        {
            long l_FileSize = -1;
            DateTime l_CR_Time = DateTime.MinValue;
            string l_Path = (String)p_ThreadData;
            FileInfo l_objFileInfo = null;
            try
            {
                l_objFileInfo = new FileInfo(l_Path);
                // Gives the size in whole kilobytes by integer division, but never below 1. For
                // example, 500 bytes gives 0 and is stored as 1, and 5000 bytes gives 4.
                if (1 > l_objFileInfo.Length / 1024)
                {
                    l_FileSize = 1;
                }
                else
                {
                    l_FileSize = l_objFileInfo.Length / 1024;
                }
                l_CR_Time = l_objFileInfo.CreationTime;

                // Fills the columns in this order: icon, file name, size in KB, creation time,
                // full path. The columns of m_SrcFilesDT must match these positions.
                DataRow l_objDr = m_ObjMainForm.m_SrcFilesDT.NewRow();
                l_objDr[0] = CDRViewer.Properties.Resources.xpsicon;
                l_objDr[1] = Path.GetFileName(l_Path);
                l_objDr[2] = l_FileSize;
                l_objDr[3] = l_CR_Time;
                l_objDr[4] = l_Path;
                // DataTable writes are not thread-safe, so the add, the count and the eveItemCount
                // call happen under one lock, and the counts are reported in order.
                lock (m_LockObject)
                {
                    m_ObjMainForm.m_SrcFilesDT.Rows.Add(l_objDr);
                    l_FileSize = -1;
                    l_Path = null;
                    l_CR_Time = DateTime.MinValue;

                    l_objDr = null;
                    FileCount++;
                    eveItemCount(FileCount);
                }

            }
            catch (Exception ex)
            {
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "GetCDRFileInfo() ", ex);
            }
            finally
            {
                try
                {

                    lock (m_Lock)
                    {
                        // Runs even when reading the file failed, so a bad file still frees its
                        // slot and wakes a waiting GetCDRFiles.
                        Interlocked.Decrement(ref ThreadCounter);
                        eveManualResetEvent.Set();
                    }

                }
                catch (Exception)
                {
                }
            }
        }
        
        #endregion

        #region  << Xps Preview >>

        /// <summary>
        /// Shows an alert when the file is missing. Otherwise it starts the preview worker (unless
        /// IsReadingData is set) and, for .xps and .oxps files, replaces the element host's child.
        /// </summary>
        internal void PreviewClickedFile(string p_Path)
        {
            try
            {
                
                if (!File.Exists(p_Path))
                {
                   SysFramework.Tools.SysUtil.ShowAlert(Classes.CommonMessageClass.CompanyName,Classes.CommonMessageClass.ProductName, "File not found." + Environment.NewLine + Environment.NewLine + p_Path, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Error);
                }
                else
                {
                    // If the worker is still busy, RunWorkerAsync throws
                    // InvalidOperationException; the catch below logs it and the pane stays
                    // unchanged.
                    if (!Classes.CommonMessageClass.IsReadingData)
                    {
                        m_PreviewBGWorker.RunWorkerAsync(p_Path);
                    }
                    
                    // Files with other extensions still start the worker but leave the preview
                    // pane as it is.
                    if (p_Path.ToLower().EndsWith(".xps") || p_Path.ToLower().EndsWith(".oxps"))
                    {
                        FileInfo l_ObjInfo = new FileInfo(p_Path);
                        // Files of 262144000 bytes or more get the no-preview picture and are not
                        // opened in an XPSViewer.
                        if (l_ObjInfo.Length<262144000)
                        {
                            // When m_SetImage is true, the guide picture is shown instead of the
                            // document.
                            if (m_ObjMainForm.m_SetImage == true)
                            {
                                Controls.PreviewNotAvailable l_PreviewNotAvailble = new Controls.PreviewNotAvailable(System.Windows.Forms.Application.StartupPath + "\\Images\\3-step-xps-viewer.png");
                                m_ObjMainForm.elementHost1.Child = l_PreviewNotAvailble;
                            }
                            else if (m_ObjMainForm.m_SetImage == false)
                            {
                                // Turns sorting off while the viewer is built and set as the
                                // host's child, then turns it back on.
                                m_ObjMainForm.SysCdrDataGridView.AllowSort = false;
                                Controls.XPSViewer l_XPSView = new Controls.XPSViewer(p_Path);
                                m_ObjMainForm.elementHost1.Child = l_XPSView;
                                m_ObjMainForm.SysCdrDataGridView.AllowSort = true;
                            }
                        }
                        else
                        {
                            Controls.PreviewNotAvailable l_PreviewNotAvailble = new Controls.PreviewNotAvailable(System.Windows.Forms.Application.StartupPath + "\\Images\\NoPreviewAvailable.gif");
                            m_ObjMainForm.elementHost1.Child = l_PreviewNotAvailble;
                            // Records the path even though no preview is shown.
                            CDRViewer.Classes.CommonMessageClass.SelectedImagePath = p_Path;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An overflow shows the start-up guide image instead.
                if (ex is OverflowException)
                {
                    Controls.PreviewNotAvailable l_PreviewNotAvailble = new Controls.PreviewNotAvailable(System.Windows.Forms.Application.StartupPath + "\\Images\\3-step-xps-viewer.png");
                    m_ObjMainForm.elementHost1.Child = l_PreviewNotAvailble;
                    CDRViewer.Classes.CommonMessageClass.SelectedImagePath = p_Path;
                }
                Classes.CommonMessageClass.ObjLogger.LogError("MainFormPresenter", "PreviewClickedFile() ", ex);
            }
        }

        #endregion

        #region Zip delegates

        /// <summary>
        /// Stores callbacks of the zip library's completion and corruption types; nothing in this
        /// class reads them.
        /// </summary>
        public ZipFile.OnCompletion onCompletion
        {
            get;
            set;
        }

        public ZipFile.OnFileCorrupt onZipCorrupt
        {
            get;
            set;
        }
        #endregion
    }
}
