/*
 * A light form entry holding only its form id and its submitted flag.
 */
using System;

namespace Dto.FormEntry
{
    [Serializable()]
    public class DataEntryLightDto : TrackableDto
    {
        public String formId { get; set; }
        public Boolean submitted { get; set; }
   }
}
