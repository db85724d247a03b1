/*
 * Flat list row for a resource, with the vender name, rate and display order, plus labels for the
 * rate, the item color and the display name.
 */
using Common;
using Newtonsoft.Json;
using AppResource;
using System;

namespace RemoteDto
{
    [Serializable]
    public class ResourceItem : IdentifiableDto
    {
		public int ResourceNo { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public bool IsActive { get; set; }
		public string Extra { get; set; }
		public string Email { get; set; }
		public string VenderId { get; set; }
		
        public string VenderName { get; set; }

		public int HourRate { get; set; }

        public string RateType { get; set; }

		public int DisplayOrder { get; set; }

        [JsonIgnore]
        public string HourRateLabel
        {
            get {

                // RateType is compared with the name of ResourceRateType.Hourly, so it must not be
                // null. Any other value is shown as a percentage, e.g. HourRate 40 gives "40% ("
                // followed by the percentage label and ")".
                if (RateType.Equals(ResourceRateType.Hourly.ToString()))
                {
                    return SchedulerResource.C_Rate + ": " + SchedulerResource.C_CurrencySymbol + HourRate.ToString() + "(" + SchedulerResource.RATETYPE_HOURLY + ")";
                }
                else
                {
                    return SchedulerResource.C_Rate + ": " + HourRate.ToString() + "% (" + SchedulerResource.RATETYPE_PERCENTAGE + ")";
                }
                
            }
        }

        /// <summary>
        /// Returns one of two fixed color strings, chosen by IsActive.
        /// </summary>
        [JsonIgnore]
        public string ItemColor
        {
            get
            {

                if (IsActive == false)
                {
                    return "#FFD4C9C9";
                }
                else
                {
                    return "#00000000";
                }

            }
        }

        /// <summary>
        /// Same format as ResourceInfoDto.Display: Title in brackets when present, then Name, then
        /// the number in parentheses.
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
        
    }
}
