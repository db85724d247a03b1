/*
 * Launches files with their associated program and reports the failures it catches through
 * PopUpUtil popups. It also offers existence and directory checks that return false instead of
 * throwing for the exceptions they catch.
 */
using System;
using Common;
using System.Diagnostics;
using System.ComponentModel;
using AppResource;
using System.IO;
using System.Security.AccessControl;

namespace MyServer.Util
{
    public static class FileUtil
    {

        /// <summary>
        /// Only Win32Exception, raised when no program is associated with the file, and
        /// FileNotFoundException are handled here; any other exception reaches the caller.
        /// </summary>
        public static void OpenPdfUsingSystem(string fileName)
        {
            try
            {
                System.Diagnostics.Process.Start(fileName);
            }
            catch (Win32Exception)
            {
                //  PDF opener is not installed
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_OpenFile + ": " + fileName + "\r\n" + SchedulerResource.ErrMsg_App_PdfReader);
            }
            catch (FileNotFoundException)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_CreateFile + ": " + fileName);
            }
        }

        /// <summary>
        /// Unlike OpenPdfUsingSystem, every exception is caught and shown as one generic open-file
        /// error.
        /// </summary>
        public static void OpenFileUsingSystem(string fileName)
        {
            try
            {
                System.Diagnostics.Process.Start(fileName);
            }
            catch (Exception)
            {               
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_OpenFile + ": " + fileName);
            }
        }

        #region 文件、目录辅助方法

        public static bool FileExists(string file)
        {
            try
            {
                if (File.Exists(file)) return true;
            }
            catch (IOException)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the directory exists and reading its access-control list does not
        /// throw; a missing directory, an IOException or any failure while reading the list gives
        /// false.
        /// </summary>
        public static bool CheckDirectoryWritable(string directory)
        {
            try
            {
                if (!Directory.Exists(directory)) return false;
            }
            catch (IOException)
            {
                return false;
            }

            try
            {
                DirectorySecurity access = new DirectoryInfo(directory).GetAccessControl();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
