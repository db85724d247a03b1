namespace StartClient.Util
{
    /// <summary>
    /// One release of the server's /release list: its version, and "forced" when it must be
    /// installed.
    /// </summary>
    public class ReleaseInfo
    {
        public string Ver { get; set; }
        public string Mode { get; set; }
    }
}
