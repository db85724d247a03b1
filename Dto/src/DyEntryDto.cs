/*
 * Stores one value of a dynamic field for one instance, linking FieldId to InstanceId.
 */
using System;

namespace Dto {
    [Serializable]
    public class DyEntryDto: IdentifiableDto {
        public string FieldId { get; set; } 

        public string InstanceId { get; set; }  

        public string FieldValue  { get; set; }
        
    }
}
