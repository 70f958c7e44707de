/*
 * Declares the shell32 SHGetFileInfo function for platform invoke, with the sequential structure
 * it fills, so managed code can query shell information about a path.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;


namespace PrinoVex.Zip {
    class Win32 {
        [DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
    }
}

namespace PrinoVex.Zip {
    /// <summary>
    /// The shell32 file information structure that SHGetFileInfo fills.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SHFILEINFO {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        /// <summary>
        /// Marshaled as an inline 260-character buffer, so the managed layout keeps the native
        /// structure size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
}
