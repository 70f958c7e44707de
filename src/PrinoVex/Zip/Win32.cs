using System;
using System.Windows;
using System.Runtime.InteropServices;


namespace PrinoVex.Zip {
    class Win32 {
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
    }
}
