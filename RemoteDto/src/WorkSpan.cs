/*
 * Holds a titled time range with From and To date-times.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class WorkSpan
    {
        public string Title{ get; set; }
        public System.DateTime From { get; set;}
        public DateTime To{ get; set; }
    }
}
