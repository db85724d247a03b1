/*
 * Describes a scanner by id and name, with a resolution that the constructor sets to 300 DPI.
 */
using Newtonsoft.Json;

namespace RemoteDto

{
    public class ScanDevice
    {


        public ScanDevice()
        {
            Dpi = 300;//default;
        }

        
        public string Id { get; set; }

        public string Name { get; set; }
        public int Dpi { get; set; }

        /// <summary>
        /// E.g. Name "Scanner" at the default gives "Scanner(300 DPI)".
        /// </summary>
        [JsonIgnore]
        public string FullName { get { return Name + "(" + Dpi + " DPI)"; } }

    }
}
