// Stand-in for the maker's logging library (Logger.ExceptionLogger), which is not to be had.
// It appends the entries the viewer logs to a text file beside the executable.
using System;
using System.IO;

namespace Logger
{
    public class ExceptionLogger
    {
        #region Fields
        private static readonly object m_Lock = new object();
        private readonly string m_FilePath;
        #endregion

        #region Constructors
        public ExceptionLogger(string p_FileName)
        {
            m_FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_FileName);
        }
        #endregion

        #region Methods
        public void LogError(string p_ClassName, string p_FunctionName, Exception p_Exception)
        {
            Write(p_ClassName, p_FunctionName, p_Exception.GetType().FullName + ": " + p_Exception.Message + Environment.NewLine + p_Exception.StackTrace);
        }

        public void LogError(string p_ClassName, string p_FunctionName, string p_Message)
        {
            Write(p_ClassName, p_FunctionName, p_Message);
        }

        /// <summary>
        /// Appends one entry. Worker threads and the UI thread log at the same time, so writes
        /// are serialised; a failure to write is swallowed because callers are catch blocks.
        /// </summary>
        private void Write(string p_ClassName, string p_FunctionName, string p_Text)
        {
            try
            {
                string l_Entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + p_ClassName + " | " + p_FunctionName + " | " + p_Text + Environment.NewLine;
                lock (m_Lock)
                {
                    File.AppendAllText(m_FilePath, l_Entry);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
