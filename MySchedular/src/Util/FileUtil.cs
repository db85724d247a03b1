/*
 * Opens files in the program the system associates with them, and checks whether a file or
 * directory exists. Each method catches its own exceptions, so a caller gets an error popup or a
 * false result instead of a throw.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using AppResource;
using System.Security.AccessControl;

namespace MySchedular.Util {
    public static class FileUtil {
        public static void OpenPdfUsingSystem(string fileName) {
            try {
                // UseShellExecute lets the shell choose the associated program, so a PDF opens in
                // the installed reader; a Win32Exception adds the reader message to the error.
                Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            } catch (Win32Exception) { 
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_OpenFile + ": " + fileName + "\r\n" + SchedulerResource.ErrMsg_App_PdfReader);
            } catch (FileNotFoundException) {
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_CreateFile + ": " + fileName); 
			}
        }

        public static void OpenFileUsingSystem(string fileName) {
            try {
                // Any exception gives the same open-file error, without the reader hint.
                Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            } catch (Exception) {
                PopUpUtil.Error(SchedulerResource.ErrMsg_App_OpenFile + ": " + fileName); 
			}
        }

        public static bool FileExists(string file) {
            try {
                if (File.Exists(file)) return true;
            } catch (IOException) {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns false when the directory is missing or reading its access control throws,
        /// otherwise true; nothing is written to test it.
        /// </summary>
        public static bool CheckDirectoryWritable(string directory) {
            try {
                if (!Directory.Exists(directory)) return false;
            } catch (IOException) {
                return false;
            }

            try {
                DirectorySecurity ds = new DirectoryInfo(directory).GetAccessControl();
            } catch (Exception) {
	            return false;
            }

            return true;
        }
    }
}
