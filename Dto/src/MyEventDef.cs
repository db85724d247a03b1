/*
 * An event category with a name and a background color. The color tooltip is a fixed resource
 * string, not stored data.
 */
using System;
using Common;
using AppResource;

namespace Dto {
    [Serializable]
    public class MyEventDef:IdentifiableDto {
        public string Name { get; set; }

        public string  BkColor { get; set; }

        public string BkColorTooltip {
            get {
                return SchedulerResource.Tooltip_SelectBKColor;
            }
        }
   }
}
