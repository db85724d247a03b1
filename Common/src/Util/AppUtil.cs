using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Util
{
    /// <summary>
    /// Paths of the program's files, the in-memory log and small conversions. Data lives under
    /// CommonAppRoot (the machine's common application-data folder); the templates, fonts and
    /// the Firebird client library sit beside the program.
    /// </summary>
    public static class AppUtil
    {
        private static readonly ConcurrentQueue<string> logs = new ConcurrentQueue<string>();

        /// <summary>
        /// Root of every data file; settable so that a test can point it at a temporary folder.
        /// </summary>
        public static string CommonAppRoot { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Scheduler");

        public static string InstanceRoot => CommonAppRoot;
        public static string AppDataPath => Path.Combine(CommonAppRoot, "Data");
        public static string DBFilePath => Path.Combine(AppDataPath, "Scheduler.fdb");
        public static string DBSecFilePath => Path.Combine(AppDataPath, "Sec.db");
        public static string AppMsgFilePath => Path.Combine(AppDataPath, "Msg.db");
        public static string MsgOutFilePath => Path.Combine(AppDataPath, "MsgOut.db");
        public static string LocalCfgPath => Path.Combine(CommonAppRoot, "LocalCfg.xml");
        public static string ServerCfgPath => Path.Combine(CommonAppRoot, "ServerCfg.xml");

        public static string AppRoot => AppDomain.CurrentDomain.BaseDirectory;
        public static string AppPreDbFilePath => Path.Combine(AppRoot, "Pre", "Scheduler.fdb");
        public static string AppPreCfgFilePath => Path.Combine(AppRoot, "Pre", "LocalCfg.xml");
        public static string AppPreServerCfgFilePath => Path.Combine(AppRoot, "Pre", "ServerCfg.xml");
        public static string AppCnFlagFile => Path.Combine(AppRoot, "cn.flag");
        public static string AppDefFile => Path.Combine(AppRoot, "AppDef.txt");
        public static string AppFontFileForBabelStoneHan => Path.Combine(AppRoot, "Fonts", "BabelStoneHan.ttf");

        /// <summary>
        /// The Firebird client library: fbclient.dll beside the program on Windows, the system's
        /// libfbclient.so.2 elsewhere.
        /// </summary>
        public static string AppFb32DllPath => OperatingSystem.IsWindows() ? Path.Combine(AppRoot, "x86", "fbclient.dll") : "libfbclient.so.2";
        public static string AppFb64DllPath => OperatingSystem.IsWindows() ? Path.Combine(AppRoot, "x64", "fbclient.dll") : "libfbclient.so.2";

        public static IEnumerable<string> Logs => logs;

        public static void Log(LogLevel level, string msg, string source)
        {
            var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + source + ": " + msg;
            logs.Enqueue(line);
            Trace.WriteLine(line);
        }

        public static void CleanLog()
        {
            logs.Clear();
        }

        /// <summary>
        /// Opens the address in the system's browser; returns null, or the error text.
        /// </summary>
        public static string OpenUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public static int StrToInt(string str)
        {
            int ret;
            return int.TryParse(str, out ret) ? ret : 0;
        }

        public static float StrToFloat(string str)
        {
            float ret;
            return float.TryParse(str, out ret) ? ret : 0;
        }

        public static string CreateSalt()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
        }

        public static string HashStringSHA1(string str, string salt)
        {
            return Convert.ToBase64String(SHA1.HashData(Encoding.UTF8.GetBytes(str + salt)));
        }

        /// <summary>
        /// Rounds to cents, halves away from zero.
        /// </summary>
        public static decimal decimalToCurrency(this decimal d)
        {
            return Math.Round(d, 2, MidpointRounding.AwayFromZero);
        }

        public static string ToUpperFirstLetter(this string str)
        {
            if (string.IsNullOrEmpty(str)) return str;
            return char.ToUpper(str[0]) + str.Substring(1);
        }
    }
}
