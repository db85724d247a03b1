/*
 * One answer in a form entry, linking a field id and name to text or file bytes, tagged with its
 * item type.
 */
using System;
using Common;
using Common.Form;

namespace Dto.FormEntry
{
    [Serializable()]
    public class EntryItemDto : IdentifiableDto
    {
        public String fieldId { get; set; }
        public String fieldValue { get; set; }
        public byte[] fieldFile { get; set; }
        public string fieldName { get; set; }
        public EntryItemType itemType { get; set; }
    }
}
