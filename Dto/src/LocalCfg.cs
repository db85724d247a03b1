/*
 * Holds local display filters, startup preferences and a server address and port as plain settable
 * properties.
 */
namespace Dto {
  public class LocalCfg {
    public bool ShowCancelled { get; set; }

    public bool HideNew { get; set; }
    public bool HideCheckedIn { get; set; }
    public bool HideClosed { get; set; }
    public bool HideBilled { get; set; }
    public bool HidePaid { get; set; }
    public bool HideHasBalance { get; set; }


    public bool HideTipsAtStartup { get; set; }
    public string SelectedResTitle { get; set; }


    public string Server { get; set; }
    /// <summary>
    /// Port stays zero until set.
    /// </summary>
    public int Port { get; set; }
  }
}
