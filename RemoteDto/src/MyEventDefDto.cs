/*
 * Serializable event definition with a name and a background color; ToString returns Name, and
 * BkColorTooltip returns the same resource text for every instance.
 */
using System;
using AppResource;

namespace RemoteDto
{
    [Serializable]
    public class MyEventDefDto : IdentifiableDto
    {
        public string Name {get;set;}
        
        public string BkColor {get;set;}

        public string BkColorTooltip { get { 
            return SchedulerResource.Tooltip_SelectBKColor;
        }}

        public override string ToString()
        {
            return Name;
        }
    }
}
