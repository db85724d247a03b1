/*
 * Holds the settings LocalCfgDao stores as XML; a new instance has every flag false, strings null
 * and ScannerDpi zero, which the service uses as defaults.
 */
namespace LocalService
{
    public class LocalCfg
    {
        public bool ShowCancelled {get;set;}
        /// <summary>
        /// Hide flags are read and written negated by the service's Show methods.
        /// </summary>
        public bool HideNew { get; set; }
        public bool HideCheckedIn { get; set; }
        public bool HideClosed { get; set; }
        public bool HideBilled { get; set; }
        public bool HidePaid { get; set; }
        public bool ShowOffDuty { get; set; }
        public bool ShowAllColumns { get; set; }
        public bool HideHasBalance { get; set; }
        public bool HideTipsAtStartup { get; set; }

        public string ScannerId { get; set; }
        public string ScannerName { get; set; }
        public int ScannerDpi { get; set; }
        public string ReceiptPrinter { get; set; }
        public string LoginNames { get; set; }
    }
}
