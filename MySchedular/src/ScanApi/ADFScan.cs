using System.Collections.Generic;
using Dto;

namespace ScanApi
{
    /// <summary>
    /// The scanners a document feeder scan can use.
    /// </summary>
    public class ADFScan
    {
        public IList<ScanDevice> GetDevices()
        {
            return WIAScanApi.GetDevices();
        }
    }
}
