/*
 * Holds a bookable resource: its number, name, rate, contact fields, display order, work shifts
 * and fixed work hours. Implicit operators convert to and from Dto.ResourceInfoDto through
 * DtoConvert.Copy. Display, NameAndNo, Desc and ConflictInfo build text labels, with Desc built on
 * Display, and LastTs gives the latest timestamp. These derived members are JsonIgnore, while
 * ApptConflict is serialized.
 */
using Common.Util;
using Newtonsoft.Json;
using AppResource;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    [Serializable]
    public class ResourceInfoDto : TrackableDto
    {
        public static implicit operator Dto.ResourceInfoDto(ResourceInfoDto item)
        {
            return DtoConvert.Copy<Dto.ResourceInfoDto>(item);
        }

        public static implicit operator ResourceInfoDto(Dto.ResourceInfoDto item)
        {
            return DtoConvert.Copy<ResourceInfoDto>(item);
        }

        public int ResourceNo { get; set; }

        public string Name { get; set; }
        
        public int HourRate { get; set; }

        public string RateType { get; set; }

        public string Title { get; set; }

        public bool IsActive { get; set; }

        public string Extra { get; set; }

        public string Email { get; set; }

        public int DisplayOrder { get; set; }

        public string VenderId { get; set; }

        public string Tel { get; set; }

        public string LogoId { get; set; }

        public List<WorkSpan> WorkShift { get; set; }


        /// <summary>
        /// Title in brackets when present, then Name and the number in parentheses; e.g. Title
        /// "Senior", Name "Stylist" and ResourceNo 12 give "[Senior]Stylist (12)".
        /// </summary>
        [JsonIgnore]
        public string Display
        {
            get
            {
                string tLabel = "";
                if (!string.IsNullOrEmpty(Title))
                {
                    tLabel = "[" + Title + "]";
                }

                tLabel = tLabel + Name;
                tLabel = tLabel + " (" + ResourceNo.ToString() + ")";
                return tLabel;
            }
        }

        [JsonIgnore]
        public string NameAndNo
        {
            get
            {

                // A null Name becomes empty, so ResourceNo 7 alone gives " [7]".
                string t =Name ==null ? "":Name ;
                return t +" [" + ResourceNo + "]";
            }
        }

        /// <summary>
        /// Display, then Extra on a new line, only when Extra is not empty.
        /// </summary>
        [JsonIgnore]
        public string Desc
        {
            get {

                string desc = Display;
                
                if (!string.IsNullOrEmpty(Extra))
                {
                    desc += "\r\n" + Extra;
                }

                return desc;
                
            }
        }

        /// <summary>
        /// conflict info
        /// </summary>
        public bool ApptConflict { get; set; }
        /// <summary>
        /// The conflict label followed by two spaces when ApptConflict is set, otherwise an empty
        /// string.
        /// </summary>
        [JsonIgnore]
        public string ConflictInfo
        {
            get {

                string label = "";
                if (ApptConflict)
                {
                    label += SchedulerResource.C_Appt_Conflict + "  ";
                }
                return label;                
            }
        }

        /// <summary>
        /// UpdatedAt when it has a value, else CreatedAt.
        /// </summary>
        [JsonIgnore]
        public DateTime LastTs
        {
            get
            {
                if (UpdatedAt.HasValue)
                {
                    return UpdatedAt.Value;

                }else
                {
                    return CreatedAt;
                }
            }
        }

        public List<TimeSpanInfoDto> FixdWorkHour { get; set; }

    }
}
