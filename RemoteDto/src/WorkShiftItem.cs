/*
 * Extends WorkShiftDto with location and resource names, the resource number and the resource
 * title.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class WorkShiftItem : WorkShiftDto
    {
        public string LocationName {get;set;}
        public string ResourceName {get;set;}
        public int ResourceNo {get;set;}
        public string ResourceTitle {get;set;}
    }
}
