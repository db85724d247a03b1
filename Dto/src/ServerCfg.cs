/*
 * Serializable server settings: address and port, backup path and schedule fields, log size, and
 * web and HTTPS switches.
 */
using System;

namespace Dto {
  [Serializable]
  public class ServerCfg {
    public string ServerIp { get; set; }
    public int ServerPort { get; set; }
    /// <summary>
    /// Nullable, so it stays null until a time is assigned.
    /// </summary>
    public DateTime? LastBackupAt { get; set; }
    public string BkPath { get; set; }
    public int LogSize { get; set; }
    public bool AutoBkEnabled { get; set; }
    public string AutoBkMethod { get; set; }
    public string AutoBkHour { get; set; }
    public string AutoBkMinue { get; set; }
    public string AutoBkInterval { get; set; }
    public bool IsHttpsEnabled { get; set; }
    public bool IsWebEnabled { get; set; }
  }
}
