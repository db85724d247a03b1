/*
 * Serializable holder for a single locale setting, kept as a string.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class LocaleCfgDto
    {
        public string Locale{get;set;}
    }
}
