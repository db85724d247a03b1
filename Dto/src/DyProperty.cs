/*
 * Combines a dynamic field's definition with one entry's value for an instance.
 */
using System;

namespace Dto {
    [Serializable]
    public class DyProperty: IdentifiableDto {
        public String ModelName { get; set; }

        public String Label { get; set; }

        public String Name { get; set; }

        public String EntryId { get; set; }

        public String InstanceId { get; set; }

        public String FieldValue  { get; set; }

        /// <summary>
        /// Falls back to Name when Label is null or empty.
        /// </summary>
        public String DisplayLabel {
            get {
                if(!string.IsNullOrEmpty(Label)) return Label;
                return Name;
            }
        }

    }
}
