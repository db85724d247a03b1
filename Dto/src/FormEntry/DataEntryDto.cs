/*
 * Holds one filled-in entry of a form, with its answers indexed twice, by field id and by field
 * name, in maps that the constructor creates empty and that nothing here keeps in step.
 */
using System;
using System.Collections.Generic;

namespace Dto.FormEntry
{
    [Serializable()]
    public class DataEntryDto : TrackableDto
    {
        public String FormId { get; set; }
        public String ItemId { get; set; }
        public Boolean Submitted { get; set; }
        public Dictionary<String, EntryItemDto> EntriesById { get; set; }
        public Dictionary<String, EntryItemDto> EntriesByName { get; set; }

        public DataEntryDto()
        {
            this.EntriesById = new Dictionary<String, EntryItemDto>();
            this.EntriesByName = new Dictionary<string, EntryItemDto>();
        }

        /// <summary>
        /// A null id returns null before the lookup, because Dictionary throws on a null key. A
        /// missing id returns null instead of the KeyNotFoundException the indexer would raise.
        /// </summary>
        public EntryItemDto getEntryItemByField(String fieldId)
        {
            if (fieldId == null)
            {
                return null;
            }
            if (!EntriesById.ContainsKey(fieldId))
            {
                return null;
            }
            return this.EntriesById[fieldId];
        }

        /// <summary>
        /// Same null-and-missing handling as getEntryItemByField, applied to the name map.
        /// </summary>
        public EntryItemDto getEntryItemByName(String fieldName)
        {
            if (fieldName == null)
            {
                return null;
            }
            if (!EntriesByName.ContainsKey(fieldName))
            {
                return null;
            }
            return this.EntriesByName[fieldName];
        }

    }
}
