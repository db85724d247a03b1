/*
 * Describes a dynamic field by model, label and name. Its two tooltip properties are read-only and
 * return fixed resource strings, not stored data.
 */
using System;
using AppResource;

namespace Dto {
    [Serializable]
    public class DyFieldDto :IdentifiableDto{
        public String ModelName { get; set; }

        public String Label { get; set; }

        public String Name { get; set; }

        public string NameTooltip {
            get {
                return SchedulerResource.ToolTip_Field_Name;
            }
        }

        public string LabelTooltip { 
            get {
                return SchedulerResource.ToolTip_Field_Label;
            }
        }
    }
}
