/*
 * Serializable pairing of a minute count with its display text.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class TimeItem
    {
        public int Minutes{get;set;}
        public string Display {get;set;}
    }
}
