/*
 * Holds values shared across the application in static fields, set in the static constructor,
 * which runs before any member is first used. The presenter reads TempFolderPath and
 * IsReadingData, writes SelectedImagePath and resets the original image size. Every handled
 * exception is written through ObjLogger.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Logger;

namespace CDRViewer.Classes
{
    static internal class CommonMessageClass
    {
        /// <summary>
        /// Created once in the static constructor with the file name "ErrorWarning.log". Callers
        /// pass a class name, a method name and the exception.
        /// </summary>
        public static Logger.ExceptionLogger ObjLogger;
        public static string ProductName;
        public static string CompanyName;
        public static string Version;
        public static string YEAR;
        
        public static string HelpURL;
        public static string SupportURL;
        public static string BuyURL;
        public static string ProductURL;
        public static string SelectedImagePath;
        /// <summary>
        /// Starts null. A preview's temporary file name is appended to it, so while it is null the
        /// path becomes a backslash followed by the file name.
        /// </summary>
        public static string TempFolderPath;
        /// <summary>
        /// Checked before a preview worker is started, and set back to false after that worker's
        /// image has been handed on.
        /// </summary>
        public static bool IsReadingData;
        public static bool DemoVersion;
        public static string TempImagePath;
        public static int SliderMarker;
        public static byte[] ImageBytes;
        public static byte[] NoPreviewImgBytes;
        public static int OriginalImg_Width;
        public static int OriginalImg_Height;
        public static  Image SourceImage;
        /// <summary>
        /// Starts empty, and the static constructor adds no entries.
        /// </summary>
        public static Dictionary<int, string> DictShortcutKeys = new Dictionary<int, string>();
        public static int PNG_MARKER = 0x474e5089;

        static CommonMessageClass()
        {
            CommonMessageClass.ObjLogger = new Logger.ExceptionLogger("ErrorWarning.log");

            CommonMessageClass.ProductName = "XPS Viewer";
            CommonMessageClass.CompanyName = "Northwind Software";
            CommonMessageClass.Version = "3.0 - FREEWARE";
            CommonMessageClass.YEAR = "2017";
            
            CommonMessageClass.HelpURL = "http://docs.vendor.example/xps-viewer/";
            CommonMessageClass.SupportURL = "https://secure.livechatinc.com/licence/YOUR_LICENCE_ID/open_chat.cgi";
            CommonMessageClass.BuyURL = "http://www.vendor.example/xps/viewer/pro/";
            CommonMessageClass.ProductURL = "http://www.vendor.example/xps/viewer/";
            CommonMessageClass.SelectedImagePath = null;
            CommonMessageClass.TempFolderPath = null;
            CommonMessageClass.IsReadingData = false;
            CommonMessageClass.DemoVersion = true;
            CommonMessageClass.TempImagePath = null;
            CommonMessageClass.SliderMarker = 0;
            CommonMessageClass.ImageBytes = null;
            CommonMessageClass.NoPreviewImgBytes = null;
            CommonMessageClass.OriginalImg_Width = 0;
            CommonMessageClass.OriginalImg_Height = 0;
            CommonMessageClass.SourceImage = null;
        }

        
        
    }
}
