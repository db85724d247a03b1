/*
 * Serializable identifiable item that adds a single start time to its identifier.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class ApptItem : IdentifiableDto
    {
        public DateTime StartTime {get;set;}
    }
}
